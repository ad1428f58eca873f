/*
 * Gathers log lines in one static buffer, separated by CRLF, then either prints them to the Unity
 * console or saves them as a UTF-8 .log file and prints them.
 */
using System.Text;
using UnityEngine;

//k_war μ „ν¬ ν• λ‹Ήμ„ μ„ν•΄ μ¶”κ°€
public class Simul_Log
{
	static private StringBuilder 	strLog;
        static private UtilClass pUtil = new UtilClass();

	static int nCnt;

	public Simul_Log() {
	}

	public static void Set_Log(string log)
	{
		if(strLog == null)
		{
			strLog = new StringBuilder(8*1024 * 256);
			nCnt = 0;

		}

		
		// No separator before the first line.
		if(nCnt != 0){
			strLog.Append("\r\n");
		}

		strLog.Append(log);
		nCnt++;
	}
	
	public static void Print()
	{
		Debug.Log( strLog.ToString() );
		// Dropping the buffer makes the next Set_Log start fresh.
		strLog = null;
	}

    public static void SaveFile(string strFileName)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(strLog.ToString());

        pUtil.SaveData(strFileName, ".log", bytes);

        Print();
    }


}
