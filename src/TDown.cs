/*
 * Downloads a list of files from a base URL into the local base path one entry at a time, and
 * saves its progress so an interrupted run resumes at the same entry. The entries sit back to back
 * in m_abyDownPath. m_nCurOffSet is the byte cursor into that list, and m_unCurIndex counts
 * finished entries against m_unMaxCnt. SetConfig saves and loads this state under the "down" key:
 * .f0 holds the counters and version, and .f1 holds the base URL and the list. StartDownLoad is
 * the coroutine path, with retries and a completion step; DownLoadCur fetches the current entry
 * synchronously.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
public class TDown : MgrClass
{
    /// <summary>
    /// The version being fetched; it becomes m_ushCurVer only when SetConfig sees that the last
    /// entry has finished.
    /// </summary>
    public ushort m_ushDownVer;
    public ushort m_ushCurVer;
    public uint m_unCurIndex;
    public uint m_unMaxCnt;
    public int m_nFailCnt;
    /// <summary>
    /// Byte offset of the current entry in m_abyDownPath; each finished entry moves it by the entry
    /// length plus one separator byte.
    /// </summary>
    public int m_nCurOffSet;
    public string m_strBaseUrl;
    public byte[] m_abyDownPath;
    private WebClient m_pClient;
    private TDown.responscall m_call;
    public delegate void responscall(uint unNow, uint unMax);
    /// <summary>
    /// Resets only the path list and the callback, while counters and versions keep their values;
    /// SetConfig's load path calls this when no saved .f0 exists.
    /// </summary>
    public void Init(TDown.responscall call)
    {
        this.m_abyDownPath = new byte[0];
        this.m_call = call;
    }
    public void DownLoadCur()
    {
        if (this.m_pClient == null)
        {
            this.m_pClient = new WebClient();
        }
        byte[] sZBytes = this.m_pUtil.GetSZBytes(this.m_abyDownPath, this.m_nCurOffSet);
        string @string = this.m_pUtil.GetString(sZBytes);
        string address = this.m_strBaseUrl + @string;
        if (Debug.isDebugBuild)
        {
            Debug.Log("strUrl:" + address);
        }
        // The local name drops everything up to and including the first byte with value 47. For a
        // 10-byte entry with that byte at index 3, the 6 bytes from index 4 are kept. With no such
        // byte the whole entry is used.
        int i = 0;
        while (i < sZBytes.Length)
        {
            if (sZBytes[i] == 47)
            {
                @string = this.m_pUtil.GetString(sZBytes, i + 1, sZBytes.Length - i - 1);
                break;
            }
            i++;
        }
        @string = this.m_pUtil.GetBasePath() + @string;
        if (Debug.isDebugBuild)
        {
            Debug.Log("strName:" + @string);
        }
        string directoryName = Path.GetDirectoryName(@string);
        if (!File.Exists(directoryName))
        {
            Directory.CreateDirectory(directoryName);
        }
        // Any failure is only logged, and the cursor, index and saved state stay put, so the next
        // call retries the same entry.
        try
        {
            this.m_pClient.DownloadFile(address, @string);
            this.m_nCurOffSet += sZBytes.Length + 1;
            this.m_unCurIndex += 1u;
            // Saving after each file lets a restart resume from the next entry; SetConfig also
            // clears m_nFailCnt.
            this.SetConfig(true, false);
            if (this.m_call != null)
            {
                this.m_call(this.m_unCurIndex, this.m_unMaxCnt);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(string.Format("DownloadFile Exception: {0}\n=============> {1}", ex, address));
        }
    }
    /// <summary>
    /// With bSave it writes progress, otherwise it loads it, and it has no effect while m_pUtil is
    /// null. The failure count is cleared on every call, so StartDownLoad only ever counts
    /// consecutive failures.
    /// </summary>
    public void SetConfig(bool bSave, bool bAllSave)
    {
        if (this.m_pUtil == null)
        {
            return;
        }
        this.m_nFailCnt = 0;
        if (bSave)
        {
            // 14 bytes: 2 for the version, then 4 each for index, count and offset.
            byte[] array = new byte[14];
            DataParser dataParser = new DataParser(array);
            // Once every entry is done the counters wrap to 0 and the download version becomes the
            // current one, so the saved record describes a finished set rather than a cursor past
            // the end.
            if (this.m_unCurIndex >= this.m_unMaxCnt)
            {
                this.m_unCurIndex = 0u;
                this.m_nCurOffSet = 0;
                this.m_ushCurVer = this.m_ushDownVer;
            }
            dataParser.DataInit();
            dataParser.WriteUInt16(this.m_ushCurVer);
            dataParser.WriteUInt32(this.m_unCurIndex);
            dataParser.WriteUInt32(this.m_unMaxCnt);
            dataParser.WriteInt32(this.m_nCurOffSet);
            this.m_pUtil.SaveData("down", ".f0", array);
            if (bAllSave)
            {
                byte[] bytes = this.m_pUtil.GetBytes(this.m_strBaseUrl);
                // Layout of .f1: one length byte, the URL bytes, a 4-byte list length, then the
                // list. A 20-byte URL and a 300-byte list give 1+20+4+300 = 325 bytes; the URL
                // length is held in that single byte.
                array = new byte[1 + bytes.Length + 4 + this.m_abyDownPath.Length];
                dataParser = new DataParser(array);
                dataParser.DataInit();
                TOffSet tOffSet = new TOffSet();
                tOffSet.nOffSet = 0;
                dataParser.WriteUInt8((byte)bytes.Length);
                dataParser.WriteBytes(bytes);
                dataParser.WriteInt32(this.m_abyDownPath.Length);
                dataParser.WriteBytes(this.m_abyDownPath);
                this.m_pUtil.SaveData("down", ".f1", array);
                return;
            }
        }
        else
        {
            // Without a saved .f0, the list is cleared through Init and .f1 is not read.
            byte[] data = this.m_pUtil.GetData("down", ".f0");
            if (data == null)
            {
                this.Init(this.m_call);
                return;
            }
            DataParser dataParser = new DataParser(data);
            this.m_ushCurVer = dataParser.ReadUInt16();
            this.m_unCurIndex = dataParser.ReadUInt32();
            this.m_unMaxCnt = dataParser.ReadUInt32();
            this.m_nCurOffSet = dataParser.ReadInt32();
            // .f1 is optional; when it is missing, the URL and the list keep their current values.
            data = this.m_pUtil.GetData("down", ".f1");
            if (data != null)
            {
                dataParser = new DataParser(data);
                int nPtrSize = dataParser.ReadInt8();
                this.m_strBaseUrl = dataParser.ReadString(nPtrSize);
                nPtrSize = dataParser.ReadInt32();
                this.m_abyDownPath = dataParser.ReadBytes(nPtrSize);
                if (Debug.isDebugBuild)
                {
                    Debug.Log(string.Format("m_strBaseUrl: {0}", this.m_strBaseUrl));
                }
            }
        }
    }
    /// <summary>
    /// Reports progress once, then fetches entries in order with UnityWebRequest until the set
    /// completes. Each success is written to disk and saved before the next request starts.
    /// </summary>
    public IEnumerator StartDownLoad()
    {
        this.m_call(this.m_unCurIndex, this.m_unMaxCnt);
        while (this.m_unCurIndex < this.m_unMaxCnt)
        {
            if (this.m_pClient == null)
            {
                this.m_pClient = new WebClient();
            }
            byte[] abyUrl = this.m_pUtil.GetSZBytes(this.m_abyDownPath, this.m_nCurOffSet);
            string strName = this.m_pUtil.GetString(abyUrl);
            string strUrl = this.m_strBaseUrl + strName;
            if (Debug.isDebugBuild)
            {
                Debug.Log("strUrl:" + strUrl);
            }
            for (int i = 0; i < abyUrl.Length; i++)
            {
                if (abyUrl[i] == 47)
                {
                    strName = this.m_pUtil.GetString(abyUrl, i + 1, abyUrl.Length - i - 1);
                    break;
                }
            }
            strName = this.m_pUtil.GetBasePath() + strName;
            if (Debug.isDebugBuild)
            {
                Debug.Log("strName:" + strName);
            }
            string strPath = Path.GetDirectoryName(strName);
            if (!File.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
            UnityWebRequest pwww = UnityEngine.Networking.UnityWebRequest.Get(strUrl);
            yield return pwww.Send();
            // A transport error or an HTTP status of 400 or more counts as a failure. The fifth
            // consecutive failure quits the application; otherwise the same entry is retried after
            // 5 seconds.
            if (pwww.isError || pwww.responseCode >= 400)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.LogWarning("<--Error!!! : " + pwww.error);
                }
                pwww.Dispose();
                this.m_nFailCnt++;
                if (this.m_nFailCnt > 4)
                {
                    Application.Quit();
                    yield break;
                }
                yield return new WaitForSeconds(5f);
            }
            else
            {
                // Only the first 10 bytes, or fewer for a shorter body, are searched for "<?xml".
                // A body containing it there is treated as a failed fetch and retried like an HTTP
                // error.
                int nTempLen = 10;
                if (pwww.downloadHandler.data.Length < nTempLen)
                {
                    nTempLen = pwww.downloadHandler.data.Length;
                }
                string strTemp = Encoding.UTF8.GetString(pwww.downloadHandler.data, 0, nTempLen);
                int nFindIdx = strTemp.LastIndexOf("<?xml");
                if (nFindIdx > -1)
                {
                    if (Debug.isDebugBuild)
                    {
                        strTemp = Encoding.UTF8.GetString(pwww.downloadHandler.data, 0, pwww.downloadHandler.data.Length);
                        Debug.LogWarning("<--  <?xml strTemp: " + strTemp + ", data len:" + pwww.downloadHandler.data.Length + ", m_nFailCnt:" + m_nFailCnt);
                    }
                    pwww.Dispose();
                    this.m_nFailCnt++;
                    if (this.m_nFailCnt > 4)
                    {
                        Application.Quit();
                        yield break;
                    }
                    yield return new WaitForSeconds(5f);
                }
                else
                {
                    File.WriteAllBytes(strName, pwww.downloadHandler.data);
                    pwww.Dispose();
                    this.m_nCurOffSet += abyUrl.Length + 1;
                    this.m_unCurIndex += 1u;
                    this.SetConfig(true, false);
                    if (this.m_call != null)
                    {
                        // After the last entry, SetConfig has already reset the index to 0 and
                        // copied m_ushDownVer into m_ushCurVer. So this check, not the while
                        // condition, ends the loop and runs the completion steps.
                        if (this.m_ushCurVer == this.m_ushDownVer)
                        {
                            this.m_call(this.m_unMaxCnt, this.m_unMaxCnt);
                            this.m_pMgr.m_pResources.LoadResourceGen();
                            this.m_pUtil.Set_AutoScreenSleep(true);
                            break;
                        }
                        this.m_call(this.m_unCurIndex, this.m_unMaxCnt);
                    }
                }
            }
        }
        yield break;
    }
}
