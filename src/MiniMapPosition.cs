/*
 * Holds one indexed map position read from server data and tests which tiles its area covers.
 */
using UnityEngine;
//서버로부터 받은 자신의 월드맵 좌표
public class MiniMapPosition: MgrClass
{
	public short shIdx;
	public short shPosX; 
	public short shPosY;
			
	public void User_Pos_Load(DataParser pData, int nMode)
	{
		shPosX = pData.ReadInt16();
		shPosY  = pData.ReadInt16();
		
		// Index 0 marks the user's own coordinates; otherwise mode 1 gives 1 and any other mode
		// gives 2.
		shIdx = (short)(shPosX == m_pUser.m_nPosX && shPosY == m_pUser.m_nPosY ? 0 : nMode==1 ? nMode : 2);
	}
	
	public void Build_Pos_Load(DataParser pData)
	{
		this.shIdx = pData.ReadInt16();
		this.shPosX = pData.ReadInt16();
		this.shPosY = pData.ReadInt16();
	}
	
	
	public bool IS_Area(int nX, int nY)
	{
		int nTileSize = Get_TileSize();
		// The area is centred on the footprint: for area 12 and tile size 2 at x 100, nSize is 5,
		// so x 95 to 106 pass.
		int nSize = (int)(Get_AreaSize()-nTileSize)/2;

		return nX >= shPosX-nSize && nX < (shPosX+nTileSize+nSize) 
		&& nY >= shPosY-nSize && nY < (shPosY+nTileSize+nSize);
	}

	public int Get_TileSize()
	{
		switch((EBuildName)shIdx)
		{
		case EBuildName.WORLD_GUILD_ADD_SIZE:
			return 1;
		}
		return 2;
	}
	
	public int Get_AreaSize()
	{
		switch((EBuildName)shIdx)
		{
		case EBuildName.WORLD_GUILD_MAIN:
			return 12;
		case EBuildName.WORLD_GUILD_SAVE_ARMY:
			return 6;
		case EBuildName.WORLD_GUILD_ADD_SIZE:
			return 5;
		default:
		    return 2;
		}
	}
}
