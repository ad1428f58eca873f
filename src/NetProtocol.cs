/*
 * Builds outgoing request payloads and dispatches incoming server messages for the game's binary
 * network protocol. RequestMsg switches on an EProtocol command to a builder, which calls
 * m_pNet.RequestHeader and then appends fields in a fixed order and width to
 * m_pTNet.m_cSendData.m_pData, taking values from the positional object[] argument. Every command
 * except REQ_BASE_PACKET is then passed with its arguments and callback to m_pNet.PushData.
 * ResponseMsg first hands a reply to the pending m_pNet.m_pNowCmd callback when the protocol
 * matches, and treats ushort.MaxValue as a generic error. Other replies go to RES_ handlers that
 * read m_pTNet.m_cRecvData in stream order and update user, guild, world map and event state. Init
 * must run first, because the builders and the response path dereference m_pTNet.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJson;
using System.Text;
using System;
using System.Linq;

/// <summary>
/// Declares only the two references set by Init. Everything else it reads or changes, such as
/// m_pNet, m_pApp, m_pUser, m_pMsg, m_pInter and m_pWCObj, is not declared here and comes through
/// the MgrClass base.
/// </summary>
public class NetProtocol : MgrClass
{
	#region METHOD ---------------
	/// <summary>
	/// Holds the send buffer written by every request builder that has a body and the receive data
	/// that ResponseMsg hands to callbacks and handlers. Only Init assigns it.
	/// </summary>
	private TNet			m_pTNet;
	/// <summary>
	/// Read only by RequestMsg_Login, which sends its m_ushCurVer as the config version field.
	/// </summary>
	private TDown			m_pTDown;
	
	/// <summary>
	/// Leaves both references null, so Init has to be called before any request is built or
	/// response handled.
	/// </summary>
	public NetProtocol()
	{

	}

	//INIT
	public void Init(TNet pNet, TDown pDown)
	{
		// No null checks are made here. A null argument only fails later, at the first builder or
		// handler that dereferences it.
		m_pTNet		= pNet;
		m_pTDown	= pDown;
	}

	#endregion ---------------

	#region PROTOCOL ---------------
	
	/// <summary>
	/// Entry point for every outgoing request. Only the builders read aobjData, and it is
	/// positional: each builder unboxes fixed indexes to exact types. A short array throws
	/// IndexOutOfRangeException, and a boxed value of another type (for example a boxed int where a
	/// long is expected) throws InvalidCastException. bConframe and call are not read here; they go
	/// unchanged to PushData with the command.
	/// </summary>
	public void RequestMsg(EProtocol enCmd, bool bConframe, object[] aobjData = null, NetResponscall call = null)
	{
		switch ( enCmd )
		{
		// Login and auth take no arguments; their whole payload comes from app, user and saved
		// state.
		case EProtocol.REQ_LOGIN:					RequestMsg_Login();									break;			
		case EProtocol.REQ_AUTH:					RequestMsg_Auth();									break;
		case EProtocol.REQ_FBGGGC_BIND:				RequestMsg_FBGGGC_Bind(aobjData);					break;
		// The only case that skips PushData. It goes through RequestBase instead of RequestHeader
		// and returns before the call at the end of the method.
		case EProtocol.REQ_BASE_PACKET:				m_pNet.RequestBase( enCmd );						return;	//Push 하지 않음

		case EProtocol.REQ_CONFIG_LANGUAGE:			RequestMsg_Config_Language(aobjData);				break;			
		case EProtocol.REQ_CONFIG_NOTIFICATIONS:	RequestMsg_Config_Notifications(aobjData);			break;			
		case EProtocol.REQ_CONFIG_OTHER:			RequestMsg_Config_Other(aobjData);					break;			
		case EProtocol.REQ_COUPON_REG:				RequestMsg_Coupon(aobjData);						break;

		case EProtocol.REQ_FBGGGC_INFO:				RequestMsg_Fbgggc_Info(aobjData);					break;
			
		case EProtocol.REQ_USER_NICKNAME_CHANGE:	RequestMsg_NickName_Change(aobjData);				break;			
		case EProtocol.REQ_USER_ICON_SET:			RequestMsg_User_Icon_Set(aobjData);					break;			
		case EProtocol.REQ_USER_CUSTOM_SET:			RequestMsg_User_Custom_Set(aobjData);				break;			
		case EProtocol.REQ_USER_SIGNATURE:			RequestMsg_User_Signature(aobjData);				break;			
		case EProtocol.REQ_USER_SEARCH:				RequestMsg_User_Search(aobjData);					break;			
		case EProtocol.REQ_USER_INFO:				RequestMsg_User_Info(aobjData);						break;			
		case EProtocol.REQ_USER_MSG_BLOCK:			RequestMsg_User_Msg_Block(aobjData);				break;			
		case EProtocol.REQ_USER_MSG_BLOCK_CANCEL:	RequestMsg_User_Msg_Block_Cancel(aobjData);			break;			

		case EProtocol.REQ_POST_LIST:				RequestMsg_Post_List(aobjData);						break;
		case EProtocol.REQ_POST_GROUP_CHAT_CREATE:	RequestMsg_Post_Group_Chat_Create( aobjData );		break;
		case EProtocol.REQ_POST_GROUP_CHAT:			RequestMsg_Post_Group_Chat( aobjData );				break;
		case EProtocol.REQ_POST_DEL:				RequestMsg_Post_Del( aobjData );					break;
		// Shares the delete builder. The true flag switches the header to REQ_POST_DEL_GET and
		// widens the system type and AI type fields from one byte to 32 bits.
		case EProtocol.REQ_POST_DEL_GET:			RequestMsg_Post_Del( aobjData, true );				break;
		case EProtocol.REQ_POST_ITEM_GET:			RequestMsg_Post_Item_Get( aobjData );				break;
		case EProtocol.REQ_POST_GROUP_CHAT_INVITE_LIST:	RequestMsg_Post_Group_Chat_Invite_List( aobjData );	break;
		case EProtocol.REQ_POST_GROUP_CHAT_INVITE:		RequestMsg_Post_Group_Chat_Invite( aobjData );	break;
		case EProtocol.REQ_POST_SHARE_INFO:				RequestMsg_Post_Share_Info( aobjData );			break;

		case EProtocol.REQ_BUILD_LIST:				RequestMsg_Build_List(aobjData);					break;			
		case EProtocol.REQ_BUILD_DEVELOP:			RequestMsg_Build_Develop(aobjData);					break;			
		case EProtocol.REQ_BUILD_CONSTRUCT:			RequestMsg_Build_Construct(aobjData);				break;			
		case EProtocol.REQ_BUILD_INFO_CHANGE:		RequestMsg_Build_Info_Change(aobjData);				break;			
		case EProtocol.REQ_BUILD_DEL:				RequestMsg_Build_Del(aobjData);						break;			
		case EProtocol.REQ_BUILD_CANCEL:			RequestMsg_Build_Cancel(aobjData);					break;			
		case EProtocol.REQ_BUILD_COMPLETE:			RequestMsg_Build_Complete(aobjData);				break;			
		case EProtocol.REQ_BUILD_ACCELERATE:		RequestMsg_Build_Accelerate(aobjData);				break;			
		case EProtocol.REQ_BUILD_DEL_ACCEL:			RequestMsg_Build_Del_Accelerate(aobjData);			break;			
		case EProtocol.REQ_BUILD_RESOURCE_GET:		RequestMsg_Build_Resource_Get(aobjData);			break;			
		case EProtocol.REQ_BUILD_RESOURCE_GET_ALL:	RequestMsg_Build_Resource_Get_All(aobjData);		break;			
		case EProtocol.REQ_BUILD_TROOP_DEL:			RequestMsg_Build_Troop_Del(aobjData);				break;			
		case EProtocol.REQ_BUILD_RECRUIT:			RequestMsg_Build_Recruit(aobjData);					break;			
		case EProtocol.REQ_BUILD_RECRUIT_ACCELERATE:RequestMsg_Build_Recruit_Accelerate(aobjData);		break;			
		case EProtocol.REQ_BUILD_RECRUIT_GET:		RequestMsg_Build_Recruit_Get(aobjData);				break;			
		case EProtocol.REQ_BUILD_HEAL:				RequestMsg_Build_Heal(aobjData);					break;			
		case EProtocol.REQ_BUILD_HEAL_ACCELERATE:	RequestMsg_Build_Heal_Accelerate(aobjData);			break;			
		case EProtocol.REQ_BUILD_HEAL_GET:			RequestMsg_Build_Heal_Get(aobjData);				break;			

		case EProtocol.REQ_USER_BOOK_MARK_ADD:		RequestMsg_User_Book_Mark_Add(aobjData);			break;			
		case EProtocol.REQ_USER_BOOK_MARK_DELETE:	RequestMsg_User_Book_Mark_Delete(aobjData);			break;			

		case EProtocol.REQ_USER_INVITE_CHUCHEON:	RequestMsg_User_Invite_Chucheon(aobjData);			break;			
		case EProtocol.REQ_QDAILY_REWARD_GET:		RequestMsg_QDaily_Reward_Get(aobjData);				break;			
		case EProtocol.REQ_QUEST_REWARD_GET:		RequestMsg_Quest_Reward_Get(aobjData);				break;			
		case EProtocol.REQ_INVEN_ITEM_USE:			RequestMsg_Inven_Item_Use(aobjData);				break;			

		case EProtocol.REQ_SHOP_BUY:				RequestMsg_Shop_Buy(aobjData);						break;			
		case EProtocol.REQ_TID_SET:					RequestMsg_Tid_Set(aobjData);						break;			
		case EProtocol.REQ_ONE_CASH_BUY:			RequestMsg_One_Cash_Buy(aobjData);					break;
		case EProtocol.REQ_GG_CASH_BUY:				RequestMsg_GG_Cash_Buy(aobjData);					break;
		case EProtocol.REQ_NAVER_CASH_BUY:			RequestMsg_Naver_Cash_Buy(aobjData);				break;
		case EProtocol.REQ_APPLE_CASH_BUY:			RequestMsg_Apple_Cash_Buy(aobjData);				break;
		case EProtocol.REQ_SHOP_INFO:				RequestMsg_Shop_Info(aobjData);						break;			

		case EProtocol.REQ_CASTLE_AREA_MOVE:		RequestMsg_Castle_Area_Move(aobjData);				break;			
		case EProtocol.REQ_CASTLE_SCOUT_LIST:		RequestMsg_Castle_Scout_List(aobjData);				break;			
		case EProtocol.REQ_CASTLE_SCOUT_DETAIL:		RequestMsg_Castle_Scout_Detail(aobjData);			break;			
		case EProtocol.REQ_CASTLE_SCOUT_OBJ_INFO:	RequestMsg_Castle_Scout_Obj_Info(aobjData);			break;			

		case EProtocol.REQ_RESEARCH_SET:			RequestMsg_Research_Set(aobjData);					break;			
		case EProtocol.REQ_RESEARCH_ACCELERATE:		RequestMsg_Research_Accelerate(aobjData);			break;			
		case EProtocol.REQ_RESEARCH_ACTIVE_USE:		RequestMsg_Research_Acrive_Use(aobjData);			break;			
		case EProtocol.REQ_RESEARCH_COMPLETE:		RequestMsg_Research_Complete(aobjData);				break;			
		case EProtocol.REQ_RESEARCH_SPOINT_INIT:	RequestMsg_Research_SPoint_Init(aobjData);			break;			

		case EProtocol.REQ_GEN_MIX:					RequestMsg_Gen_Mix(aobjData);						break;			
		case EProtocol.REQ_GEN_SET:					RequestMsg_Gen_Set(aobjData);						break;			
		case EProtocol.REQ_GEN_OUT:					RequestMsg_Gen_Out(aobjData);						break;			
		case EProtocol.REQ_GEN_EXP_UP:				RequestMsg_Gen_Exp_Up(aobjData);					break;			
		case EProtocol.REQ_GEN_LIMIT_UP:			RequestMsg_Gen_Limit_Up(aobjData);					break;			
		case EProtocol.REQ_GEN_EQUIP:				RequestMsg_Gen_Equip(aobjData);						break;			
		case EProtocol.REQ_GEN_BEAD:				RequestMsg_Gen_Bead(aobjData);						break;			
		case EProtocol.REQ_GEN_INFO_FROM_UID:		RequestMsg_Gen_Info_From_UID(aobjData);				break;			
		case EProtocol.REQ_GEN_MARKET_BUY:			RequestMsg_Gen_Market_Buy(aobjData);				break;			
		case EProtocol.REQ_GEN_MARKET_UP:			RequestMsg_Gen_Market_Up(aobjData);					break;			
		case EProtocol.REQ_GEN_MARKET_DOWN:			RequestMsg_Gen_Market_Down(aobjData);				break;			
		case EProtocol.REQ_GEN_MARKET_PRICE:		RequestMsg_Gen_Market_Price(aobjData);				break;			

		case EProtocol.REQ_TREASURE_ENCHANT:		RequestMsg_Treasure_Enchant(aobjData);				break;			
		case EProtocol.REQ_TREASURE_BREAK:			RequestMsg_Treasure_Break(aobjData);				break;			
		case EProtocol.REQ_TREASURE_INFO_FROM_UID:	RequestMsg_Treasure_Info_From_UID(aobjData);		break;			

		case EProtocol.REQ_GEN_MARKET_LIST:			RequestMsg_Gen_Market_List(aobjData);				break;			

		case EProtocol.REQ_CORPS_SET:				RequestMsg_Corps_Set(aobjData);						break;			
		case EProtocol.REQ_CORPS_INIT:				RequestMsg_Corps_Init(aobjData);					break;			
		case EProtocol.REQ_CORPS_STATE_DEF:			RequestMsg_Corps_State_Def(aobjData);				break;			
		case EProtocol.REQ_MAP_TILE_INFO:			RequestMsg_Map_Tile_Info(aobjData);					break;			
		case EProtocol.REQ_MAP_SEARCH:				RequestMsg_Map_Search(aobjData);					break;			
		case EProtocol.REQ_MAP_CLICK_INFO:			RequestMsg_Map_Click_Info(aobjData);				break;			
		case EProtocol.REQ_MAP_POP_DETAIL:			RequestMsg_Map_Pop_Detail(aobjData);				break;			
		case EProtocol.REQ_MAP_BASE_INFO:			RequestMsg_Map_Base_Info(aobjData);					break;			
		case EProtocol.REQ_WAR_TAR_TO:				RequestMsg_Map_War_Tar_To(aobjData);				break;			
		case EProtocol.REQ_WAR_TAR_ARRIVE:			RequestMsg_Map_War_Tar_Arrive(aobjData);			break;			
		case EProtocol.REQ_WAR_TAR_RETURN_HOME:		RequestMsg_Map_War_Tar_Return_Home(aobjData);		break;			
		case EProtocol.REQ_WAR_TAR_SCOUT_TO:		RequestMsg_Map_War_Tar_Scout_To(aobjData);			break;			

		case EProtocol.REQ_RANKING_ALLIANCE_TOP:	RequestMsg_Ranking_Alliance_Top(aobjData);			break;			
		case EProtocol.REQ_RANKING_LORD_TOP:		RequestMsg_Ranking_Lord_Top(aobjData);				break;			
		case EProtocol.REQ_RANKING_INFO:			RequestMsg_Ranking_Info(aobjData);					break;			

		case EProtocol.REQ_PORT_SHOP_INFO:			RequestMsg_Port_Shop_Info(aobjData);				break;			
		case EProtocol.REQ_PORT_SHOP_BUY:			RequestMsg_Port_Shop_Buy(aobjData);					break;			
		case EProtocol.REQ_PORT_SHOP_SELL:			RequestMsg_Port_Shop_Sell(aobjData);				break;			
		case EProtocol.REQ_UNION_DEF_SEND_BACK:		RequestMsg_Union_Def_Send_Back(aobjData);			break;			
		case EProtocol.REQ_WAR_RALLY_BREAKUP:		RequestMsg_War_Rally_Breakup(aobjData);				break;			
		case EProtocol.REQ_WAR_RALLY_CANCEL:		RequestMsg_War_Rally_Cancel(aobjData);				break;			
		// This command is built by RequestMsg_Port_Move_Accel, which writes the REQ_WAR_MOVE_ACCEL
		// header.
		case EProtocol.REQ_WAR_MOVE_ACCEL:			RequestMsg_Port_Move_Accel(aobjData);				break;			
		case EProtocol.REQ_WAR_MOVE_RETURN:			RequestMsg_War_Move_Return(aobjData);				break;			
		case EProtocol.REQ_UNION_DEF_CORPS:			RequestMsg_Union_Def_Corps(aobjData);				break;			
		case EProtocol.REQ_WAR_SIMUL_INFO:			RequestMsg_War_Simul_Info(aobjData);				break;			
		case EProtocol.REQ_WAR_RALLY_ARROW_INFO:		RequestMsg_War_Rally_Arrow_Info(aobjData);			break;			
		case EProtocol.REQ_WAR_RALLY_INFO:			RequestMsg_War_Rally_Info(aobjData);				break;			

		case EProtocol.REQ_ALLIANCE_CREATE:			RequestMsg_Alliance_Create(aobjData);				break;			
		case EProtocol.REQ_ALLIANCE_JOIN:			RequestMsg_Alliance_Join(aobjData);					break;			
		case EProtocol.REQ_ALLIANCE_INFO:			RequestMsg_Alliance_Info(aobjData);					break;			
		case EProtocol.REQ_ALLIANCE_MEMBER_LIST:	RequestMsg_Alliance_Member_List(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_INCREASE:		RequestMsg_Alliance_Increase(aobjData);				break;			
		case EProtocol.REQ_ALLIANCE_KICKOUT:		RequestMsg_Alliance_Kickout(aobjData);				break;			
		case EProtocol.REQ_ALLIANCE_TRANSFER_LEADER:RequestMsg_Alliance_Transfer_Leader(aobjData);		break;			
		case EProtocol.REQ_ALLIANCE_NAME_CHANGE:	RequestMsg_Alliance_Name_Change(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_NOTICE_SET:		RequestMsg_Alliance_Notice_Set(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_OPTION_SET:		RequestMsg_Alliance_Option_Set(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_INVITE_USER_LIST:RequestMsg_Alliance_Invite_User_List(aobjData);	break;			
		case EProtocol.REQ_ALLIANCE_INVITE_SEND:	RequestMsg_Alliance_Invite_Send(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_MEMBER_VERIFY:	RequestMsg_Alliance_Member_Verify(aobjData);		break;			
		case EProtocol.REQ_ALLIANCE_FLAG_ICON_SET:	RequestMsg_Alliance_Flag_Icon_Set(aobjData);		break;			
		case EProtocol.REQ_ALLIANCE_FLAG_CUSTOM_SET:RequestMsg_Alliance_Flag_Custom_Set(aobjData);		break;			
		case EProtocol.REQ_ALLIANCE_DEPOT_DIVIDE:	RequestMsg_Alliance_Depot_Divide(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_RELATIONSHIP_SET:RequestMsg_Alliance_Relationship_Set(aobjData);	break;			
		case EProtocol.REQ_ALLIANCE_RELATIONSHIP_ACCEPT:RequestMsg_Alliance_Relationship_Accept(aobjData);	break;			
		case EProtocol.REQ_ALLIANCE_RELATIONSHIP_CANCEL:RequestMsg_Alliance_Relationship_Cancel(aobjData);	break;			
		case EProtocol.REQ_ALLIANCE_SEARCH:			RequestMsg_Alliance_Search(aobjData);				break;			
		case EProtocol.REQ_ALLIANCE_SHOP_BUY:		RequestMsg_Alliance_Shop_Buy(aobjData);				break;			
		case EProtocol.REQ_ALLIANCE_SHOP_ITEM_SET:	RequestMsg_Alliance_Shop_Item_Set(aobjData);		break;			
		case EProtocol.REQ_ALLIANCE_WAR_DO_LIST:	RequestMsg_Alliance_War_Do_List(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_WAR_OBJ_INFO:	RequestMsg_Alliance_War_Obj_Info(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_TECHNOLOGY_CON: RequestMsg_Alliance_Technology_Con(aobjData);		break;		
		case EProtocol.REQ_ALLIANCE_TECHNOLOGY_CNT_INIT: RequestMsg_Alliance_Technology_Init(aobjData);	break;		
		case EProtocol.REQ_ALLIANCE_TECHNOLOGY_PRIORITY_SET: RequestMsg_Alliance_Technology_Priority_Set(aobjData);	break;	
		case EProtocol.REQ_ALLIANCE_HELP:			RequestMsg_Alliance_Help(aobjData);					break;			
		case EProtocol.REQ_ALLIANCE_BUILD_CREATE:	RequestMsg_Alliance_Build_Create(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_BUILD_DELETE:	RequestMsg_Alliance_Build_Delete(aobjData);			break;			
		case EProtocol.REQ_ALLIANCE_BUILD_RECOVERY:	RequestMsg_Alliance_Build_Recovery(aobjData);		break;			

		case EProtocol.REQ_ATK_CASTLE_INFO:			RequestMsg_ATK_CASTLE_INFO( aobjData ); 			break;
		case EProtocol.REQ_ATK_CASTLE_GRADE_INFO:	RequestMsg_ATK_CASTLE_GRADE_INFO( aobjData ); 		break;
		case EProtocol.REQ_ATK_CASTLE_GRADE_SET:	RequestMsg_ATK_CASTLE_GRADE_SET( aobjData );	 	break;
		case EProtocol.REQ_ATK_CASTLE_NATION_SET:	RequestMsg_ATK_CASTLE_NATION_SET( aobjData ); 		break;
		case EProtocol.REQ_ATK_CASTLE_NAME_SET:		RequestMsg_ATK_CASTLE_NAME_SET( aobjData ); 		break;
		case EProtocol.REQ_ATK_CASTLE_RES_SET:		RequestMsg_ATK_CASTLE_RES_SET( aobjData ); 			break;
		case EProtocol.REQ_ATK_CASTLE_PACKAGE_SET:	RequestMsg_ATK_CASTLE_PACKAGE_SET( aobjData ); 		break;
		case EProtocol.REQ_ATK_CASTLE_TAX_SET:		RequestMsg_ATK_CASTLE_TAX_SET( aobjData ); 			break;
		case EProtocol.REQ_ATK_CASTLE_REWARD_SET:	RequestMsg_ATK_CASTLE_REWARD_SET( aobjData ); 		break;
		case EProtocol.REQ_ATK_CASTLE_REWARD_GET:	RequestMsg_ATK_CASTLE_REWARD_GET( aobjData ); 		break;
		case EProtocol.REQ_ATK_CASTLE_EMPEROR_RECORD: RequestMsg_ATK_CASTLE_EMPEROR_RECORD( aobjData ); break;
		case EProtocol.REQ_ATK_CASTLE_POINT_RANK:	RequestMsg_ATK_CASTLE_POINT_RANK( aobjData ); 		break;
		
		case EProtocol.REQ_CHAT_REALM:				RequestMsg_Chat_realm(aobjData);					break;			
		// The alliance chat command is built by RequestMsg_Chat_Guild.
		case EProtocol.REQ_CHAT_ALLIANCE:			RequestMsg_Chat_Guild(aobjData);					break;			
		case EProtocol.REQ_CHAT_SEND:				RequestMsg_Chat_Send(aobjData);						break;			
		case EProtocol.REQ_CHAT_TRANSLATE:			RequestMsg_Chat_Translate(aobjData);				break;			
		case EProtocol.REQ_CHAT_REPORT:				RequestMsg_Chat_Report(aobjData);					break;			
		
		case EProtocol.REQ_TUTO_CLEAR:				RequestMsg_Tuto_Clear(aobjData);					break;			
			
		case EProtocol.REQ_EVENT_INFO_DETAIL:		RequestMsg_Event_Info_Detail( aobjData );			break;
		case EProtocol.REQ_EVENT_LORDREBEL_START:	RequestMsg_Event_LordRebel_Start( aobjData );		break;
		case EProtocol.REQ_EVENT_EMPEROR_CORPS_SET:	RequestMsg_Event_Emperor_Corps_Set( aobjData );		break;
		case EProtocol.REQ_EVENT_LUCK_START:		RequestMsg_Event_Luck_Start( aobjData );			break;
		
		// A command with no case gets a header and an empty body and still reaches PushData. A new
		// command that needs a body needs its own case here.
		default: 									m_pNet.RequestHeader( enCmd );						break;
		}

		// Runs after every case except REQ_BASE_PACKET, so the payload is complete before PushData
		// receives it. ResponseMsg later reads aobjData and callback back from m_pNet.m_pNowCmd.
		m_pNet.PushData( enCmd, bConframe, aobjData, call );
	}

	/// <summary>
	/// Fills the login payload from app settings, the user's login mode and id, the stored auth
	/// token, the UUID, the downloaded config version and a UID saved in PlayerPrefs. It then calls
	/// Save_PcMobile_ini.
	/// </summary>
	public void RequestMsg_Login()
	{
		// A missing key gives the default "0", which parses to 0. A stored value that is not
		// numeric makes long.Parse throw before the header is written.
		long lUID = long.Parse( PlayerPrefs.GetString( "MyUserUID_1", "0" ) );	

		m_pNet.RequestHeader( EProtocol.REQ_LOGIN );
		m_pTNet.m_cSendData.m_pData.WriteInt16(		(short)m_pApp.m_nAppVer							);	//App Version
		m_pTNet.m_cSendData.m_pData.WriteInt8( 		(sbyte)m_pApp.m_eLoginType						);	//Login Type
		m_pTNet.m_cSendData.m_pData.WriteInt8( 		(sbyte)m_pApp.m_eAuthKind						);	//Auth Kind
		m_pTNet.m_cSendData.m_pData.WriteInt8( 		(sbyte)m_pApp.m_eMarketMode						);	//Android Market Mode
		// The language comes from the app-wide setting when m_pUser is null or has no UID yet
		// (m_lUID <= 0), and from the user's own setting otherwise. For example, a fresh install
		// with m_lUID 0 sends m_nLanguageNo, and a user with m_lUID 1200 sends m_nLanguage.
		sbyte abyLanguageSetting = (sbyte)(m_pUser == null ? m_pApp.m_nLanguageNo : (m_pUser.m_lUID > 0 ? m_pUser.m_nLanguage : m_pApp.m_nLanguageNo));
		m_pTNet.m_cSendData.m_pData.WriteInt8( 		abyLanguageSetting											);	//Language
		m_pTNet.m_cSendData.m_pData.WriteInt8(		(sbyte)m_pUser.m_eLoginMode						);	//Login Mode
		string strLoginId = string.Empty;
		// The login id is sent only for a non-GUEST login mode. Otherwise an empty string is
		// written.
		if ( m_pUser.m_eLoginMode != ELoginMode.GUEST ) strLoginId = m_pUser.m_strMsgID;
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strLoginId						);	//Login Id
		m_pTNet.m_cSendData.m_pData.WriteInfoString( m_pMgr.m_strToken				);	//Auth Token
		m_pTNet.m_cSendData.m_pData.WriteNameString( m_pApp.m_strUUID				);	//UUID
		m_pTNet.m_cSendData.m_pData.WriteUInt16(m_pTDown.m_ushCurVer				);	//Config Version
		m_pTNet.m_cSendData.m_pData.WriteInt8(		m_pApp.m_byAgree				);	//Is Agree
		// The saved UID is sent as a 32-bit field, the same width the other builders use for user
		// UIDs.
		m_pTNet.m_cSendData.m_pData.WriteInt32(		(int)lUID						);	//LoginUID
		// The server number goes out as a 32-bit field here, although most other builders write
		// server numbers as 16 bits.
		m_pTNet.m_cSendData.m_pData.WriteInt32(		m_pUser.m_shServerNo			);	//Server Number
		m_pTNet.m_cSendData.m_pData.WriteNameString( m_pApp.m_strNationCode			);	//Nation Code
		m_pTNet.m_cSendData.m_pData.WriteNameString( m_pApp.m_strLanguage			);	//Language Code

		// Runs only after every field has been written, so an exception in any write above skips
		// the save.
		m_pApp.Save_PcMobile_ini();
	}
	/// <summary>
	/// Re-authentication payload with the same language fallback as login. The order differs:
	/// market mode comes before login type. It carries the UID and nation number but no login id,
	/// token or config version.
	/// </summary>
	public void RequestMsg_Auth()
	{
		m_pNet.RequestHeader( EProtocol.REQ_AUTH );
		m_pTNet.m_cSendData.m_pData.WriteInt32(		(int)m_pUser.m_lUID				);	//UID
		m_pTNet.m_cSendData.m_pData.WriteInt16( 	(short)m_pApp.m_nAppVer			);	//App Version
		m_pTNet.m_cSendData.m_pData.WriteInt8( 		(sbyte)m_pApp.m_eMarketMode		);	//Android Market Mode
		m_pTNet.m_cSendData.m_pData.WriteInt8( 		(sbyte)m_pApp.m_eLoginType		);	//Login Type
		m_pTNet.m_cSendData.m_pData.WriteInt8( 		(sbyte)m_pApp.m_eAuthKind		);	//Auth Kind
		sbyte abyLanguageSetting = (sbyte)(m_pUser == null ? m_pApp.m_nLanguageNo : (m_pUser.m_lUID > 0 ? m_pUser.m_nLanguage : m_pApp.m_nLanguageNo));
		m_pTNet.m_cSendData.m_pData.WriteInt8( 		abyLanguageSetting	);	//Language
		m_pTNet.m_cSendData.m_pData.WriteNameString( m_pApp.m_strUUID				);	//UUID
		m_pTNet.m_cSendData.m_pData.WriteInt16(		(short)m_pApp.m_nNationNo		);	//Nation No
	}
	/// <summary>
	/// Expects { ELoginMode, string }. The mode is written as one signed byte and the string with
	/// WriteInfoString.
	/// </summary>
	public void RequestMsg_FBGGGC_Bind(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_FBGGGC_BIND );

		ELoginMode	eLoginMode	= (ELoginMode)aobjValue[0];
		string		strInfoValue= (string)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt8(		(sbyte)eLoginMode			);		//Login Mode
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strInfoValue				);		//Info Value

	}
	/// <summary>
	/// Expects two boxed ints. The language is cut to 8 bits and the country to 16 bits.
	/// </summary>
	public void RequestMsg_Config_Language(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CONFIG_LANGUAGE );

		int nLanguage	= (int)aobjValue[0];
		int nCountry	= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt8(		(sbyte)nLanguage			);		//Language
		m_pTNet.m_cSendData.m_pData.WriteInt16(		(short)nCountry				);		//Country
	}
	/// <summary>
	/// Three booleans at indexes 0 to 2, written in the same order. The receiver depends on that
	/// order.
	/// </summary>
	public void RequestMsg_Config_Notifications(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CONFIG_NOTIFICATIONS );

		bool bTrading	= (bool)aobjValue[0];
		bool bUpPlayer	= (bool)aobjValue[1];
		bool bGuild		= (bool)aobjValue[2];

		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bTrading					);		//시세 알림
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bUpPlayer					);		//플레이어 성장 알림
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bGuild						);		//길드 회보 알림
	}
	/// <summary>
	/// Seven booleans at indexes 0 to 6, each written as one boolean field in index order. Adding a
	/// flag changes the payload length.
	/// </summary>
	public void RequestMsg_Config_Other(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CONFIG_OTHER );

		bool	bOther		= (bool)aobjValue[0];			//다른 지방 사령부 공격
		bool	bNotice		= (bool)aobjValue[1];			//운영 쪽지
		bool	bGuildGift	= (bool)aobjValue[2];			//중원의 결의를 다진 길드 기프트
		bool	bCastle		= (bool)aobjValue[3];			//사령부 공격
		bool	bScout		= (bool)aobjValue[4];			//정찰
		bool	bMass		= (bool)aobjValue[5];			//내 사령부에 집결한 장교단 도착
		bool	bCorpsTo	= (bool)aobjValue[6];			//내 사령부를 방어한 장교단 도착
		
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bOther						);		//다른 지방 사령부 공격
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bNotice						);		//운영 쪽지
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bGuildGift					);		//중원의 결의를 다진 길드 기프트
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bCastle						);		//사령부 공격
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bScout						);		//정찰
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bMass						);		//내 사령부에 집결한 장교단 도착
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bCorpsTo					);		//내 사령부를 방어한 장교단 도착
	}
	/// <summary>
	/// Takes one string, written with WriteNameString, the same writer used for names.
	/// </summary>
	public void RequestMsg_Coupon(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_COUPON_REG );

		string strCode = (string)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteNameString(	strCode						);		//쿠폰 번호

	}


	/// <summary>
	/// Uses the same layout as RequestMsg_FBGGGC_Bind (login mode byte, then info string) under the
	/// REQ_FBGGGC_INFO header.
	/// </summary>
	public void RequestMsg_Fbgggc_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_FBGGGC_INFO );
		
		ELoginMode	eLoginMode	= (ELoginMode)aobjValue[0];
		string		strInfoValue= (string)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8(		(sbyte)eLoginMode			);		//Login Mode
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strInfoValue				);		//Info Value
	}

	/// <summary>
	/// Element 0 is a bool flag written before the name string from element 1.
	/// </summary>
	public void RequestMsg_NickName_Change(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_NICKNAME_CHANGE );

		bool   bGuild		= (bool)aobjValue[0];
		string strNickName	= (string)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bGuild						);		//Value
		m_pTNet.m_cSendData.m_pData.WriteNameString( strNickName				);		//NickName
	}
	/// <summary>
	/// Element 0 must be a boxed sbyte. A boxed int fails to unbox and throws.
	/// </summary>
	public void RequestMsg_User_Icon_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_ICON_SET );
		
		sbyte abyNumber	= (sbyte)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8(		abyNumber					);		//Number
	}
	/// <summary>
	/// Sends a one-byte delete flag, then the custom data as a 32-bit length followed by the raw
	/// bytes.
	/// </summary>
	public void RequestMsg_User_Custom_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_CUSTOM_SET );
		
		// The flag depends only on whether element 0 is null (1) or not (0). The value of element
		// 0 is never read.
		sbyte	abyDel	= (sbyte)(aobjValue[0] == null ? 1 : 0);
		byte[]	abyData	= (byte[])aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8(		abyDel						);		//Custom Del
		
		// The length prefix is the byte count of element 1. For a 512-byte array it writes 512 and
		// then the 512 bytes.
		int nSize = abyData.Length;
		m_pTNet.m_cSendData.m_pData.WriteInt32(		nSize						);		//Custom Size
		
		m_pTNet.m_cSendData.m_pData.WriteBytes(		abyData						);		//Custom Data
	}
	public void RequestMsg_User_Signature(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_SIGNATURE );
		
		string	strValue = (string)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteNameString(strValue					);		//Custom Signature
	}
	/// <summary>
	/// Element 0 must be a boxed sbyte and element 1 a string.
	/// </summary>
	public void RequestMsg_User_Search(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_SEARCH );

		sbyte	abyKind = (sbyte)aobjValue[0];
		string	strName = (string)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8(		abyKind						);		//Search Kind
		m_pTNet.m_cSendData.m_pData.WriteNameString(strName						);		//Search Name
	
	}
	/// <summary>
	/// The element types must match exactly: sbyte, short, then long. The UID is narrowed to 32
	/// bits on the wire.
	/// </summary>
	public void RequestMsg_User_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_INFO );
		
		sbyte	abyKind			= (sbyte)aobjValue[0];
		short	shServerNo		= (short)aobjValue[1];
		long	lUID			= (long)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8(		abyKind						);		//검색 타입
		m_pTNet.m_cSendData.m_pData.WriteInt16(		shServerNo					);		//서버 번호
		m_pTNet.m_cSendData.m_pData.WriteInt32(		(int)lUID					);		//사용자 UID
	}
	/// <summary>
	/// Takes one boxed long UID and writes it as 32 bits. The cancel request below uses the same
	/// layout.
	/// </summary>
	public void RequestMsg_User_Msg_Block(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_MSG_BLOCK );
		
		long	lUID			= (long)aobjValue[0];

		
		m_pTNet.m_cSendData.m_pData.WriteInt32(		(int)lUID					);		//사용자 UID
	}
	/// <summary>
	/// Same payload as the block request; only the header differs.
	/// </summary>
	public void RequestMsg_User_Msg_Block_Cancel(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_MSG_BLOCK_CANCEL );
		
		long	lUID			= (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32(		(int)lUID					);		//사용자 UID
	}
	/// <summary>
	/// Eight elements: five longs sent as 64-bit indexes for the chat, system, guild, war and scout
	/// boxes, then three ints sent as 32-bit values.
	/// </summary>
	public void RequestMsg_Post_List(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_POST_LIST );

		long lChatIdx		= (long)aobjValue[0];
		long lSysIdx		= (long)aobjValue[1];
		long lGuildIdx		= (long)aobjValue[2];
		long lWarIdx		= (long)aobjValue[3];
		long lScoutIdx		= (long)aobjValue[4];
		int nSysType		= (int)aobjValue[5];
		int nAIIdx			= (int)aobjValue[6];
		int nAIType			= (int)aobjValue[7];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64(	lChatIdx				);		//Chat Idx
		m_pTNet.m_cSendData.m_pData.WriteInt64(	lSysIdx					);		//System Idx
		m_pTNet.m_cSendData.m_pData.WriteInt64(	lGuildIdx				);		//Guild Idx
		m_pTNet.m_cSendData.m_pData.WriteInt64(	lWarIdx					);		//War Idx
		m_pTNet.m_cSendData.m_pData.WriteInt64(	lScoutIdx				);		//Scout Idx
		m_pTNet.m_cSendData.m_pData.WriteInt32(	nSysType				);		//System Type
		m_pTNet.m_cSendData.m_pData.WriteInt32( nAIIdx					);		//Auto Reply Idx
		m_pTNet.m_cSendData.m_pData.WriteInt32( nAIType					);		//Auto Reply Type
	}
	/// <summary>
	/// Element 0 is the group, whose m_listUser and m_eType are read, and element 1 is the message.
	/// The user count is one signed byte followed by that many 32-bit UIDs. For three users it
	/// writes the type byte, 3, then three UIDs, then the message.
	/// </summary>
	public void RequestMsg_Post_Group_Chat_Create( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_POST_GROUP_CHAT_CREATE );
		
		Post_Chatting_Group	pGroup		= (Post_Chatting_Group)aobjValue[0];
		List<Default_User_Data> aListUser	= pGroup.m_listUser;
		string				strMsg		= (string)aobjValue[1];
		int					nCnt		= aListUser.Count;
		EPostMsgGroupType	eType		= pGroup.m_eType;
		
		m_pTNet.m_cSendData.m_pData.WriteInt8(	(sbyte)eType		);		//Group Type
		m_pTNet.m_cSendData.m_pData.WriteInt8(	(sbyte)nCnt			);		//User Count
		for ( int i = 0; i < nCnt; i++ )
		{
			m_pTNet.m_cSendData.m_pData.WriteInt32(	(int)aListUser[i].m_lUID	);		//User UID
		}
		m_pTNet.m_cSendData.m_pData.WriteInfoString(strMsg						);		//Message String
	}
	/// <summary>
	/// Identifies the group by its 64-bit m_lUID; the member list is not sent.
	/// </summary>
	public void RequestMsg_Post_Group_Chat( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_POST_GROUP_CHAT );

		Post_Chatting_Group	pGroup	= (Post_Chatting_Group)aobjValue[0];
		string				strMsg	= (string)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64(	pGroup.m_lUID				);		//Chatting UID
		m_pTNet.m_cSendData.m_pData.WriteInfoString(strMsg					);		//Message String

	}
	/// <summary>
	/// Serves both delete variants. It expects eight elements: chat, system, guild, war and scout
	/// lists, an int system type, an AI list and an int AI type. Each list goes out as a 16-bit
	/// count followed by its entries. Wire order: chat, system, guild, war, system type, scout, AI,
	/// AI type.
	/// </summary>
	public void RequestMsg_Post_Del( object[] aobjValue, bool bDelGet = false )
	{
		if ( bDelGet ) m_pNet.RequestHeader( EProtocol.REQ_POST_DEL_GET );
		else m_pNet.RequestHeader( EProtocol.REQ_POST_DEL );

		List<Post_Chatting_Group>	aListChatting = (List<Post_Chatting_Group>)aobjValue[0];
		List<Post_System>			aListSystem = (List<Post_System>)aobjValue[1];
		List<Post_Guild>			aListGuild = (List<Post_Guild>)aobjValue[2];
		List<Post_War>				aListWar = (List<Post_War>)aobjValue[3];
		List<Post_Scout>			aListScout = (List<Post_Scout>)aobjValue[4];
		int							nSysType = (int)aobjValue[5];
		List<Post_AI>				aListAI = (List<Post_AI>)aobjValue[6];
		int							nAIType = (int)aobjValue[7];

		short shCnt = 0;
		int i;

		shCnt = (short)aListChatting.Count;
	 	m_pTNet.m_cSendData.m_pData.WriteInt16(	shCnt						);		//Chatting Data Count
		for( i=0; i< shCnt; ++i )
		{
	 		m_pTNet.m_cSendData.m_pData.WriteInt64(aListChatting[i].m_lUID	);		//Chatting UID
			// Each group sends its UID and the index of its newest message, taken from the last
			// element of m_listChat. An empty m_listChat gives nIdx -1, and the indexer throws
			// ArgumentOutOfRangeException.
			int nIdx = aListChatting[i].m_listChat.Count - 1;
			m_pTNet.m_cSendData.m_pData.WriteInt64(aListChatting[i].m_listChat[nIdx].m_nIdx);		//Chatting Last Chat Idx
	 	}

		shCnt = (short)aListSystem.Count;
	 	m_pTNet.m_cSendData.m_pData.WriteInt16(	shCnt						);		//System Data Count
		for( i=0; i< shCnt; ++i )
		{
	 		m_pTNet.m_cSendData.m_pData.WriteInt64(aListSystem[i].m_lUID	);		//System UID
	 	}

		shCnt = (short)aListGuild.Count;
	 	m_pTNet.m_cSendData.m_pData.WriteInt16(	shCnt						);		//Guild Data Count
		for( i=0; i< shCnt; ++i )
		{
	 		m_pTNet.m_cSendData.m_pData.WriteInt64(aListGuild[i].m_lUID		);		//Guild UID
	 	}

		shCnt = (short)aListWar.Count;
	 	m_pTNet.m_cSendData.m_pData.WriteInt16(	shCnt						);		//War Data Count
		for( i=0; i< shCnt; ++i )
		{
	 		m_pTNet.m_cSendData.m_pData.WriteInt64(aListWar[i].m_lUID		);		//War UID
	 	}

		// The width depends on the variant, 32 bits for REQ_POST_DEL_GET and one byte for
		// REQ_POST_DEL, so the two payloads differ in length.
		if ( bDelGet ) 	m_pTNet.m_cSendData.m_pData.WriteInt32(	nSysType			);	//Notice Post Type All:-1
		else m_pTNet.m_cSendData.m_pData.WriteInt8((sbyte)nSysType			);		//System Type
		
		shCnt = (short)aListScout.Count;
	 	m_pTNet.m_cSendData.m_pData.WriteInt16(	shCnt						);		//Scout Data Count
		for( i=0; i< shCnt; ++i )
		{
	 		m_pTNet.m_cSendData.m_pData.WriteInt64(aListScout[i].m_lUID		);		//Scout UID
	 	}
		
		shCnt = (short)aListAI.Count;
	 	m_pTNet.m_cSendData.m_pData.WriteInt16(	shCnt						);		//AI Data Count
		for( i=0; i< shCnt; ++i )
		{
	 		m_pTNet.m_cSendData.m_pData.WriteInt64(aListAI[i].m_lUID		);		//AI UID
	 	}
		
		// Same width rule as the system type above: 32 bits for the get variant and one byte
		// otherwise.
		if(bDelGet ) m_pTNet.m_cSendData.m_pData.WriteInt32(	nAIType				);		//AI Type
		else m_pTNet.m_cSendData.m_pData.WriteInt8((sbyte)nAIType			);		//AI Type
	}
	/// <summary>
	/// Writes the post kind, then for SYSTEM and GUILD a 32-bit count and each post UID. Any other
	/// kind writes only the kind byte. Each list element must be of the class that matches the
	/// kind, or the cast throws.
	/// </summary>
	public void RequestMsg_Post_Item_Get( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_POST_ITEM_GET );

		EPostKind		eKind		= (EPostKind)aobjValue[0];
		List<object>	aListData	= (List<object>)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eKind								);		//Post Kind

		switch(eKind)
		{
		case EPostKind.SYSTEM:
			{
				m_pTNet.m_cSendData.m_pData.WriteInt32( aListData.Count					);		//데이터 갯수

				// The UIDs go out in reverse list order. For the list [A, B, C] it writes 3, then
				// C, B, A.
				for( int i=aListData.Count-1; i>-1; --i )
				{
					m_pTNet.m_cSendData.m_pData.WriteInt64( ((Post_System)aListData[i]).m_lUID					);		//Post UID
				}
			}
			break;
		case EPostKind.GUILD:
			{
				m_pTNet.m_cSendData.m_pData.WriteInt32( aListData.Count					);		//데이터 갯수

				for( int i=aListData.Count-1; i>-1; --i )
				{
					m_pTNet.m_cSendData.m_pData.WriteInt64( ((Post_Guild)aListData[i]).m_lUID					);		//Post UID
				}
			}
			break;
		}
	}
	/// <summary>
	/// Sends only the group's 64-bit UID.
	/// </summary>
	public void RequestMsg_Post_Group_Chat_Invite_List( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_POST_GROUP_CHAT_INVITE_LIST );
		
		Post_Chatting_Group pGroup = (Post_Chatting_Group)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64(	pGroup.m_lUID				);		//Chatting UID
	}
	/// <summary>
	/// Writes the group UID, a one-byte count, then each invitee's UID narrowed to 32 bits, in list
	/// order.
	/// </summary>
	public void RequestMsg_Post_Group_Chat_Invite( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_POST_GROUP_CHAT_INVITE );

		Post_Chatting_Group	pGroup	= (Post_Chatting_Group)aobjValue[0];
		List<Default_User_Data> aList	= (List<Default_User_Data>)aobjValue[1];
		
		int nCnt = aList.Count;
		
		m_pTNet.m_cSendData.m_pData.WriteInt64(	pGroup.m_lUID				);		//Chatting UID
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCnt							);		//User UID 카운트
		
		
		for(int i=0; i<nCnt; ++i ) m_pTNet.m_cSendData.m_pData.WriteInt32(	(int)aList[i].m_lUID	);		//User UID 데이터

	}

	/// <summary>
	/// Six elements; element 4 must be a boxed short. The report index is 64-bit, the object value
	/// is narrowed to 32 bits, and the comment is written with WriteString and a second argument of
	/// 3.
	/// </summary>
	public void RequestMsg_Post_Share_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_POST_SHARE_INFO );

		int		nSystemType		= (int)aobjValue[0];
		long	lReportIdx		= (long)aobjValue[1];
		int		nShareType		= (int)aobjValue[2];
		long	lObjValue		= (long)aobjValue[3];
		short	nServerNo		= (short)aobjValue[4];

		string	strComment		= (string)aobjValue[5];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nSystemType							);		//Post Kind
		m_pTNet.m_cSendData.m_pData.WriteInt64(lReportIdx									);		//REPORT UID
		m_pTNet.m_cSendData.m_pData.WriteInt8((sbyte)nShareType								);		//Share Type
		m_pTNet.m_cSendData.m_pData.WriteInt32(	(int)lObjValue								);		//사용자 UID 데이터
		m_pTNet.m_cSendData.m_pData.WriteInt16( nServerNo									);		//서버 번호
		m_pTNet.m_cSendData.m_pData.WriteString( strComment, 3								);		//내 코멘트

	}

	/// <summary>
	/// One int, narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_Build_List(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_LIST );
		
		int nMaxTile = (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nMaxTile					);		//사령부 주변 타일 최대 개수
	}
	/// <summary>
	/// Element 0 must be a boxed sbyte; it is written unchanged.
	/// </summary>
	public void RequestMsg_Build_Develop(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_DEVELOP );
		
		sbyte	abyUse	= (sbyte)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)abyUse					);		//사용 유무 ( 0 : 사용 -> 비사용 1 : 비사용 -> 사용 )
	}
	/// <summary>
	/// Two ints, each narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_Build_Construct(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_CONSTRUCT );
		
		int		nPacketIdx	= (int)aobjValue[0];
		int		nToolIdx	= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nPacketIdx				);		//건설 패킷 Index ( NetProtocol.cs 참조, 건물 펼치기 : 0~4 / 건물 배치 : 5~6 )
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nToolIdx					);		//건설 건물 tool idx ( 건물 펼치기 : 1~ 최대 타일 / 건물 배치 : 팜=1, 벌목장=2, 채석장=3, 광산=4 )
	}
	/// <summary>
	/// Type as one byte, then the building id and target index as 16-bit values.
	/// </summary>
	public void RequestMsg_Build_Info_Change(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_INFO_CHANGE );
		
		int		nType		= (int)aobjValue[0];
		int		nGID		= (int)aobjValue[1];
		int		nBuildIdx	= (int)aobjValue[2];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//정보 변경 타입 ( 0 : 건물 이동 / 1 : 업그래이드 / 2 : 돈벌이 활성화 -> 비활성화 / 3 : 돈벌이 비활성화 -> 활성화 )
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//정보 변경 건물 global id
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nBuildIdx				);		//정보 변경 타겟 건물 idx
	}
	/// <summary>
	/// One building id as 16 bits. The cancel and complete requests below have the same layout
	/// under their own headers.
	/// </summary>
	public void RequestMsg_Build_Del(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_DEL );
		
		int		nGID		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//건물 삭제 global Id
	}
	public void RequestMsg_Build_Cancel(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_CANCEL );
		
		int		nGID		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//건물 취소 Index
	}
	public void RequestMsg_Build_Complete(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_COMPLETE );
		
		int		nGID		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//건물 완료 Index
	}
	/// <summary>
	/// Every type writes the type byte and a 16-bit building id. Type 0 then adds a 16-bit item
	/// index from element 2. Type 2 adds a 16-bit reduce type and 32-bit cash from elements 2 and
	/// 3. Any other type, such as 1, adds nothing. The caller sizes aobjData to match, so type 2
	/// needs four elements.
	/// </summary>
	public void RequestMsg_Build_Accelerate(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_ACCELERATE );
		
		int		nType		= (int)aobjValue[0];
		int		nGID		= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//1/24 감소 타입 ( 0=가속아이템, 1=1/24 감소, 2=캐시개별구매 )
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//건물 완료 Index

		switch(nType)
		{
		case 0:		//가속아이템
			{
				int		nItemIdx	= (int)aobjValue[2];
			
				m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nItemIdx			);		//가속 아이템 인덱스
			}
			break;
		case 2:			//캐시개별구매
			{
				
				int		nReduceType	= (int)aobjValue[2];
				int		nUserCash	= (int)aobjValue[3];

				m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nReduceType		);		//감소 타입
				m_pTNet.m_cSendData.m_pData.WriteInt32( nUserCash				);		//내 캐시
			}
			break;
		}
	
	}
	/// <summary>
	/// Like the build accelerate request, except only type 2 adds a tail (reduce type and cash from
	/// elements 2 and 3). Type 0 sends no item index here.
	/// </summary>
	public void RequestMsg_Build_Del_Accelerate(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_DEL_ACCEL );
		
		int		nType		= (int)aobjValue[0];
		int		nGID		= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//1/24 철회 타입 ( 0=가속아이템, 1=1/24 철회, 2=캐시개별구매 )
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//건물 완료 Index

		switch(nType)
		{
		case 2:			//캐시개별구매
			{
				
				int		nReduceType	= (int)aobjValue[2];
				int		nUserCash	= (int)aobjValue[3];

				m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nReduceType		);		//감소 타입
				m_pTNet.m_cSendData.m_pData.WriteInt32( nUserCash				);		//내 캐시
			}
			break;
		}
	
	}
	/// <summary>
	/// One building id as 16 bits.
	/// </summary>
	public void RequestMsg_Build_Resource_Get(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_RESOURCE_GET );
		
		int		nGID		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//건물 완료 Index
	}
	/// <summary>
	/// Header only. aobjData is never read, so a null array is accepted.
	/// </summary>
	public void RequestMsg_Build_Resource_Get_All(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_RESOURCE_GET_ALL );
	}
	/// <summary>
	/// Army type and level as bytes, then the troop count as a full 32-bit value.
	/// </summary>
	public void RequestMsg_Build_Troop_Del(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_TROOP_DEL );

		EArmyType	pType	= (EArmyType)aobjValue[0];
		int	nLv		= (int)aobjValue[1];
		int	nCnt	= (int)aobjValue[2];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)pType						);		//제거 병과
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nLv						);		//제거 병종 레벨
		m_pTNet.m_cSendData.m_pData.WriteInt32( nCnt							);		//제거 병력
	}
	/// <summary>
	/// Five elements: building id (16-bit), army type and level (bytes), count (32-bit), then the
	/// batch flag as a boolean.
	/// </summary>
	public void RequestMsg_Build_Recruit(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_RECRUIT );

		int			nGID		= (int)aobjValue[0];
		EArmyType	eType		= (EArmyType)aobjValue[1];
		int			nLv			= (int)aobjValue[2];
		int			nCnt		= (int)aobjValue[3];
		bool		bArmyAll	= (bool)aobjValue[4];
		

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//징병소 id
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eType						);		//생산 병과
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nLv						);		//생산 병종 레벨
		m_pTNet.m_cSendData.m_pData.WriteInt32( nCnt							);		//생산 병력
		m_pTNet.m_cSendData.m_pData.WriteBoolean(bArmyAll						);		//일괄 생산 여부
	}
	/// <summary>
	/// The meaning of element 2 depends on the type. Under type 0 it is an EArmyType, followed by
	/// level and count at 3 and 4. Under type 2 it is the reduce type, followed by cash at 3. Type
	/// 1 writes only the common fields.
	/// </summary>
	public void RequestMsg_Build_Recruit_Accelerate(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_RECRUIT_ACCELERATE );
		
		int		nType		= (int)aobjValue[0];
		int		nGID		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//1/24 감소 타입 ( 0=가속아이템, 1=1/24 감소, 2=캐시개별구매 )
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//건물 완료 Index

		switch(nType)
		{
		case 0:		//가속아이템
			{
				EArmyType	pType	= (EArmyType)aobjValue[2];
				int			nLv		= (int)aobjValue[3];
				int			nCnt	= (int)aobjValue[4];

				m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)pType						);		//병과
				m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nLv						);		//병종 레벨
				m_pTNet.m_cSendData.m_pData.WriteInt32( nCnt							);		//병력
			}
			break;
		case 1:		//1/24 감소
			{
			}break;
			
		case 2:			//캐시개별구매
			{
				
				int		nReduceType	= (int)aobjValue[2];
				int		nUserCash	= (int)aobjValue[3];

				m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nReduceType				);		//감소 타입
				m_pTNet.m_cSendData.m_pData.WriteInt32( nUserCash						);		//내 캐시
			}
			break;
		}
	
	}
	public void RequestMsg_Build_Recruit_Get(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_RECRUIT_GET );
		
		int		nGID		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//징병소 Id
	}
	/// <summary>
	/// Element 1 gives how many entries follow. Each entry takes three consecutive elements (army
	/// type, level, count) starting at index 2. The count byte is written before the entries.
	/// </summary>
	public void RequestMsg_Build_Heal(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_HEAL );
		
		int			nGID		= (int)aobjValue[0];
		int			nCnt		= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//치료원 id
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCnt						);		//치료 종류 개수 ( 병과종류 개수 + 막사 안 부상자 )

		// nPos advances three times per entry. For nCnt 2 the array needs 2 + 2*3 = 8 elements,
		// read at indexes 2 to 7.
		int nPos = 2;
		for(int i=0; i<nCnt; ++i )
		{
			EArmyType eType = (EArmyType)aobjValue[nPos++];
			int nLv	= (int)aobjValue[nPos++];
			int nCnt2 = (int)aobjValue[nPos++];

			m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eType						);		//치료 병과
			m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nLv						);		//치료 병종 레벨
			m_pTNet.m_cSendData.m_pData.WriteInt32( nCnt2							);		//치료 병력
		}

	}
	/// <summary>
	/// Type 0 carries a variable list: element 2 is the count, and entries of three elements each
	/// start at index 3. Type 2 reads reduce type and cash from elements 2 and 3. Type 1 writes
	/// only the type and id.
	/// </summary>
	public void RequestMsg_Build_Heal_Accelerate(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_HEAL_ACCELERATE );

		int		nType		= (int)aobjValue[0];
		int		nGID		= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//가속 타입 ( 0=가속아이템, 1=가속, 2=캐시개별구매 )
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//건물 완료 Index
		
		switch(nType)
		{
		case 0:		//가속아이템
			{
				int	nCnt	= (int)aobjValue[2];
				m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCnt						);		//병과 수량

				// The list starts one slot later than in RequestMsg_Build_Heal because element 2
				// holds the count. With a count of 1 it reads indexes 3, 4 and 5.
				int nPos = 3;
				for(int i=0; i<nCnt; ++i )
				{
					EArmyType	pType	= (EArmyType)aobjValue[nPos++];
					int	nLv		= (int)aobjValue[nPos++];
					int	nCnt2	= (int)aobjValue[nPos++];

					m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)pType						);		//치료 병과
					m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nLv						);		//치료 병종 레벨
					m_pTNet.m_cSendData.m_pData.WriteInt32( nCnt2							);		//치료 병력
				}
			} break;
		case 1:		//1/24 감소 안함.
			{
			}break;
		case 2:			//캐시개별구매
			{
				
				int		nReduceType	= (int)aobjValue[2];
				int		nUserCash	= (int)aobjValue[3];

				m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nReduceType				);		//감소 타입
				m_pTNet.m_cSendData.m_pData.WriteInt32( nUserCash						);		//내 캐시
			}
			break;
		}
	
	}
	/// <summary>
	/// One building id as 16 bits.
	/// </summary>
	public void RequestMsg_Build_Heal_Get(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_BUILD_HEAL_GET );
		
		int		nGID		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//치료원 Id
	}

	/// <summary>
	/// Reads the BookMarkData in element 0. Position and server go out as 16 bits and the grade as
	/// a byte, then the name string and the info string.
	/// </summary>
	public void RequestMsg_User_Book_Mark_Add(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_BOOK_MARK_ADD );

		BookMarkData peData = (BookMarkData)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)peData.m_nTileX							);		//북마크 등록 X
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)peData.m_nTileY							);		//북마크 등록 Y
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)peData.m_shServerNo						);		//서버 ID
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)peData.m_eGrade							);		//북마크 등급
		m_pTNet.m_cSendData.m_pData.WriteNameString( peData.m_strName							);		//북마크 이름
		m_pTNet.m_cSendData.m_pData.WriteInfoString( peData.m_strInfo							);		//북마크 설명
	}
	/// <summary>
	/// Element 0 is the count and elements 1 to count are BookMarkData. For each, only X and Y are
	/// sent, which is how the server picks the bookmark to delete.
	/// </summary>
	public void RequestMsg_User_Book_Mark_Delete(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_BOOK_MARK_DELETE );

		int nCount = (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCount							);

		for(int i=0; i<nCount; ++i)
		{
			// Offset by one because element 0 holds the count. For a count of 2 the array needs 3
			// elements.
			BookMarkData peData = (BookMarkData)aobjValue[i+1];
			m_pTNet.m_cSendData.m_pData.WriteInt16((short)peData.m_nTileX				);		//북마크 등록 X
			m_pTNet.m_cSendData.m_pData.WriteInt16((short)peData.m_nTileY				);		//북마크 등록 Y
		}
	}

	/// <summary>
	/// One string, written with WriteNameString.
	/// </summary>
	public void RequestMsg_User_Invite_Chucheon(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_USER_INVITE_CHUCHEON );

		string strKey = (string)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteNameString(strKey			);		//추천인 KEY
	}
	/// <summary>
	/// The quest index is narrowed to one byte.
	/// </summary>
	public void RequestMsg_QDaily_Reward_Get(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_QDAILY_REWARD_GET );
		
		int		nIdx		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nIdx						);		//Daily 퀘스트 index
	}
	/// <summary>
	/// Sends only the shIdx field of the Quest_Check in element 0.
	/// </summary>
	public void RequestMsg_Quest_Reward_Get(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_QUEST_REWARD_GET );
		
		Quest_Check		pQuest		= (Quest_Check)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( pQuest.shIdx					);		//퀘스트 index
	}

	/// <summary>
	/// Item code as 16 bits and item UID as 32 bits. The shop buy request below uses the same
	/// layout.
	/// </summary>
	public void RequestMsg_Inven_Item_Use(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_INVEN_ITEM_USE );

		int		nCode		= (int)aobjValue[0];
		int		nUID		= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//아이템 코드
		m_pTNet.m_cSendData.m_pData.WriteInt32( nUID							);		//아이템 UID
	}
	/// <summary>
	/// Product code as 16 bits and product id as 32 bits.
	/// </summary>
	public void RequestMsg_Shop_Buy(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_SHOP_BUY );
		
		int		nCode		= (int)aobjValue[0];
		int		nUID		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//상품 코드
		m_pTNet.m_cSendData.m_pData.WriteInt32(	nUID							);		//상품 ID
	}
	/// <summary>
	/// One int code narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_Tid_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_TID_SET );
		
		int		nCode		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//Token Id code
	}
	/// <summary>
	/// Purchase payload: 16-bit product code, user id as a name string, receipt as an info string.
	/// </summary>
	public void RequestMsg_One_Cash_Buy(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ONE_CASH_BUY );
		
		int		nCode		= (int)aobjValue[0];
		string	strUserID	= (string)aobjValue[1];
		string	strReceipt	= (string)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//token id
		m_pTNet.m_cSendData.m_pData.WriteNameString( strUserID					);		//user id
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strReceipt					);		//receipt
	}

	/// <summary>
	/// Same three fields and order as the one-store purchase, under its own header.
	/// </summary>
	public void RequestMsg_GG_Cash_Buy(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GG_CASH_BUY );
		
		int		nCode		= (int)aobjValue[0];
		string	strUserID	= (string)aobjValue[1];
		string	strReceipt	= (string)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//token id
		m_pTNet.m_cSendData.m_pData.WriteNameString( strUserID					);		//user id
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strReceipt					);		//receipt
	}
	
	/// <summary>
	/// Adds a fourth element, the signature, written as another info string after the receipt.
	/// </summary>
	public void RequestMsg_Naver_Cash_Buy(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_NAVER_CASH_BUY );
		
		int		nCode		= (int)aobjValue[0];
		string	strUserID	= (string)aobjValue[1];
		string	strReceipt	= (string)aobjValue[2];
		string	strSignData	= (string)aobjValue[3];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//token id
		m_pTNet.m_cSendData.m_pData.WriteNameString( strUserID					);		//user id
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strReceipt					);		//receipt
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strSignData				);		//signature
	}

	/// <summary>
	/// Same layout as the one-store and Google purchase requests.
	/// </summary>
	public void RequestMsg_Apple_Cash_Buy(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_APPLE_CASH_BUY );
		
		int		nCode		= (int)aobjValue[0];
		string	strUserID	= (string)aobjValue[1];
		string	strReceipt	= (string)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//token id
		m_pTNet.m_cSendData.m_pData.WriteNameString( strUserID					);		//user id
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strReceipt					);		//receipt
	}

	/// <summary>
	/// The group is narrowed to a byte; the subkind keeps its full 32 bits.
	/// </summary>
	public void RequestMsg_Shop_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_SHOP_INFO );
		
		int		nGroup		= (int)aobjValue[0];
		int		nSubkind	= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nGroup					);		//Shop group
		m_pTNet.m_cSendData.m_pData.WriteInt32( nSubkind						);		//Shop subkind
	}

	/// <summary>
	/// Five elements. Element 1 must be an EExpendabilityItem and is written as a byte. X, Y and
	/// element 4 are narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_Castle_Area_Move(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CASTLE_AREA_MOVE );

		int				nType		= (int)aobjValue[0];
		EExpendabilityItem eType		= (EExpendabilityItem)aobjValue[1];
		int				nX			= (int)aobjValue[2];
		int				nY			= (int)aobjValue[3];

		int				nUseX		= (int)aobjValue[4];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//0:사령부 , 1:아이템
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eType						);		//0:이동 , 1:천도
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nX						);		//x
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nY						);		//y
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nUseX					);		//타일 x
	}
	/// <summary>
	/// One int written as 32 bits.
	/// </summary>
	public void RequestMsg_Castle_Scout_List(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CASTLE_SCOUT_LIST );

		int		nIdx		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt32( nIdx							);		//Data idx
	}
	/// <summary>
	/// A 16-bit count, then for each entry a 32-bit UID and its m_byValue byte. The scout object
	/// info and alliance war object info requests use the same layout.
	/// </summary>
	public void RequestMsg_Castle_Scout_Detail(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CASTLE_SCOUT_DETAIL );
		
		List<Guild_WarData_UserID> aList	= (List<Guild_WarData_UserID>)aobjValue[0];
		
		int nCnt = aList.Count;
		
		m_pTNet.m_cSendData.m_pData.WriteInt16(	(short)nCnt							);		//Data Count
	
		for(int i=0; i<nCnt; ++i ) 
		{
			m_pTNet.m_cSendData.m_pData.WriteInt32(	(int)aList[i].m_lUID					);		//Report UID
			m_pTNet.m_cSendData.m_pData.WriteInt8(aList[i].m_byValue							);		//Value
		}
	}
	/// <summary>
	/// Same entry layout as the scout detail request, under REQ_CASTLE_SCOUT_OBJ_INFO.
	/// </summary>
	public void RequestMsg_Castle_Scout_Obj_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CASTLE_SCOUT_OBJ_INFO );
		
		List<Guild_WarData_UserID> aList	= (List<Guild_WarData_UserID>)aobjValue[0];
		
		int nCnt = aList.Count;
		
		m_pTNet.m_cSendData.m_pData.WriteInt16(	(short)nCnt							);		//Data Count
		
		for(int i=0; i<nCnt; ++i ) 
		{
			m_pTNet.m_cSendData.m_pData.WriteInt32(	(int)aList[i].m_lUID					);		//Report UID
			m_pTNet.m_cSendData.m_pData.WriteInt8(aList[i].m_byValue							);		//Value
		}
	}
	/// <summary>
	/// Kind, slot position and index as bytes, then the building id as 16 bits.
	/// </summary>
	public void RequestMsg_Research_Set( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_RESEARCH_SET );

		EStudyKind	eKind		= (EStudyKind)aobjValue[0];
		int			nSPos		= (int)aobjValue[1];
		int			nIdx		= (int)aobjValue[2];
		int			nGID		= (int)aobjValue[3];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eKind						);		//학문 종류
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nSPos						);		//등록 할 위치
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nIdx						);		//학문 종류 별 인덱스 1~4
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//학문을 진행 할 서원 global Id
	}
	/// <summary>
	/// Every type writes the type byte and a 16-bit building id. Type 0 adds kind, position and
	/// sub-position bytes from elements 2 to 4. Type 2 adds a 16-bit item index and 32-bit cash
	/// from elements 2 and 3. Other types add nothing.
	/// </summary>
	public void RequestMsg_Research_Accelerate( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_RESEARCH_ACCELERATE );
		
		int			nType		= (int)aobjValue[0];
		
		int			nGID		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//가속 타입
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//학문을 진행 할 서원 global Id

		switch(nType)
		{
		case 0:		//아이템 가속
			{
				EStudyKind		eKind		= (EStudyKind)aobjValue[2];
				int				nSPos		= (int)aobjValue[3];
				int				nSubPos		= (int)aobjValue[4];

				m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eKind					);		//학문 종류
				m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nSPos					);		//등록 된 위치
				m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nSubPos				);		//서브 포지션  0~2
			}break;
		case 2:		//캐시 가속
			{
				int				nItemIdx	= (int)aobjValue[2];
				int				nUserCash	= (int)aobjValue[3];

				m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nItemIdx				);		//가속 아이템 인덱스
				m_pTNet.m_cSendData.m_pData.WriteInt32( nUserCash					);		//내 캐시
			}break;
		}

	}
	/// <summary>
	/// One int narrowed to a byte.
	/// </summary>
	public void RequestMsg_Research_Acrive_Use( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_RESEARCH_ACTIVE_USE );
		int		nIdx		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nIdx						);		//아이템 타입
	}
	/// <summary>
	/// One building id as 16 bits.
	/// </summary>
	public void RequestMsg_Research_Complete( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_RESEARCH_COMPLETE );
		int		nGID		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nGID						);		//학문을 진행 할 서원 global Id
	}
	/// <summary>
	/// Element 0 must be a bool; it is written as one boolean field.
	/// </summary>
	public void RequestMsg_Research_SPoint_Init( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_RESEARCH_SPOINT_INIT );
		
		bool abByType = (bool)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteBoolean(abByType						);		//타입
	}
	/// <summary>
	/// Writes a count byte, the general UIDs in reverse list order, then the flag from element 1.
	/// For [g1, g2] it writes 2, g2, g1, flag.
	/// </summary>
	public void RequestMsg_Gen_Mix(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_MIX );
		
		List<General> aList = (List<General>)aobjValue[0];
		bool bUseLv		= (bool)aobjValue[1];

		int nCnt = aList.Count;

		m_pTNet.m_cSendData.m_pData.WriteInt8(	(sbyte)nCnt					);		//합체 장교 수
		
		for( int i=nCnt-1; i>-1; --i )
		{
			m_pTNet.m_cSendData.m_pData.WriteInt64(aList[i].m_lUID					);	//장교 uid
		}
		m_pTNet.m_cSendData.m_pData.WriteBoolean(bUseLv							);	//본캐 레벨이랑 + 아이템 사용 여부
	}
	/// <summary>
	/// Position as 16 bits, then the general UID as 64 bits; element 1 must be a boxed long.
	/// </summary>
	public void RequestMsg_Gen_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_SET );
		
		int		nPos		= (int)aobjValue[0];
		long lGenUID		= (long)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nPos						);		//장교 등용 위치
		m_pTNet.m_cSendData.m_pData.WriteInt64(lGenUID							);		//등용 할 장교 uid
	}
	/// <summary>
	/// The id keeps its full 32 bits here, while building ids elsewhere are narrowed to 16.
	/// </summary>
	public void RequestMsg_Gen_Out(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_OUT );
		
		int		nGID		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( nGID							);		//장교 등용 해제 id
	}
	/// <summary>
	/// The target UID is written first, then the count byte and the material UIDs in reverse list
	/// order, as in the mix request.
	/// </summary>
	public void RequestMsg_Gen_Exp_Up(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_EXP_UP );
		
		long lGenUID		= (long)aobjValue[0];
		List<General>		aList	= (List<General>)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( lGenUID							);		//경험치 올릴 장교 uid


		int nCnt = aList.Count;
		
		m_pTNet.m_cSendData.m_pData.WriteInt8(	(sbyte)nCnt					);		//재료 장교 수
		
		for( int i=nCnt-1; i>-1; --i )
		{
			m_pTNet.m_cSendData.m_pData.WriteInt64(aList[i].m_lUID					);	//장교 uid
		}
	}
	/// <summary>
	/// Two 64-bit UIDs: general, then item. The equip request below has the same layout.
	/// </summary>
	public void RequestMsg_Gen_Limit_Up(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_LIMIT_UP );
		
		long lGenUID		= (long)aobjValue[0];
		long lItemUID		= (long)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( lGenUID							);		//한계 돌파 할 장교 id
		m_pTNet.m_cSendData.m_pData.WriteInt64( lItemUID						);		//사용 한 아이템 uid
	}
	/// <summary>
	/// General UID then item UID, both 64-bit.
	/// </summary>
	public void RequestMsg_Gen_Equip( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_EQUIP );
		
		long lGenUID		= (long)aobjValue[0];
		long lItemUID		= (long)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( lGenUID							);		//아이템 장착 할 장교 id
		m_pTNet.m_cSendData.m_pData.WriteInt64( lItemUID						);		//아이템 uid
		
	}
	/// <summary>
	/// General UID as 64 bits, then slot, index within the slot and action, each as one byte.
	/// </summary>
	public void RequestMsg_Gen_Bead(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_BEAD );
		
		long lGenUID		= (long)aobjValue[0];

		int nType		= (int)aobjValue[1];
		int	nIdx		= (int)aobjValue[2];
		int	nType2		= (int)aobjValue[3];

		m_pTNet.m_cSendData.m_pData.WriteInt64( lGenUID							);		//비급 장착 할 장교 id

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//비급 슬롯
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nIdx						);		//비급 슬롯 내 번호
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType2					);		//비급 슬롯 아이템 ( 2 : 장착 / 3 : 해제 )
	}
	/// <summary>
	/// One 64-bit UID.
	/// </summary>
	public void RequestMsg_Gen_Info_From_UID( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_INFO_FROM_UID );
		long lUID			= (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( lUID							);		//장교 uid
		
	}
	/// <summary>
	/// Sends the listing UID and the grade of the listed general, read through m_pGen.m_pTGen, so
	/// both must be non-null on the Gen_MarketInfo.
	/// </summary>
	public void RequestMsg_Gen_Market_Buy(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_MARKET_BUY );
		
		Gen_MarketInfo pInfo		= (Gen_MarketInfo)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt64( pInfo.m_lUID					);		//시장 uid
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)pInfo.m_pGen.m_pTGen.eGrade	);		//장교 등급
	}
	/// <summary>
	/// The raw general UID and price come straight from the array, not from a Gen_MarketInfo.
	/// </summary>
	public void RequestMsg_Gen_Market_Up(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_MARKET_UP );

		long	lUID		= (long)aobjValue[0];
		int	nPrice		= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt64( lUID							);		//장교 uid
		m_pTNet.m_cSendData.m_pData.WriteInt32( nPrice							);		//등록 가격
		
	}
	/// <summary>
	/// Listing UID then the listed general's UID. The price request below uses the same layout.
	/// </summary>
	public void RequestMsg_Gen_Market_Down(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_MARKET_DOWN );
		
		Gen_MarketInfo pInfo		= (Gen_MarketInfo)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( pInfo.m_lUID					);		//판매 목록 uid
		m_pTNet.m_cSendData.m_pData.WriteInt64( pInfo.m_pGen.m_lUID				);		//판매 장교 uid
	}
	/// <summary>
	/// Same two UIDs as the market down request, under REQ_GEN_MARKET_PRICE.
	/// </summary>
	public void RequestMsg_Gen_Market_Price(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_MARKET_PRICE );
		
		Gen_MarketInfo pInfo		= (Gen_MarketInfo)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( pInfo.m_lUID					);		//판매 목록 uid
		m_pTNet.m_cSendData.m_pData.WriteInt64( pInfo.m_pGen.m_lUID				);		//판매 장교 uid
	}
	/// <summary>
	/// 64-bit treasure UID followed by two boolean options, in element order.
	/// </summary>
	public void RequestMsg_Treasure_Enchant(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_TREASURE_ENCHANT );
		
		long lTreasureUID	= (long)aobjValue[0];
		bool bItemLuck		= (bool)aobjValue[1];
		bool bGoldLuck		= (bool)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64(lTreasureUID						);		//보물 uid
		m_pTNet.m_cSendData.m_pData.WriteBoolean(bItemLuck						);		//아이템 행운 강화 사용 여부
		m_pTNet.m_cSendData.m_pData.WriteBoolean(bGoldLuck						);		//금 행운 강화 사용 여부
	}
	/// <summary>
	/// One 64-bit treasure UID.
	/// </summary>
	public void RequestMsg_Treasure_Break(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_TREASURE_BREAK );
		
		long lTreasureUID	= (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64(lTreasureUID						);		//보물 uid
	}
	/// <summary>
	/// One 64-bit UID.
	/// </summary>
	public void RequestMsg_Treasure_Info_From_UID( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_TREASURE_INFO_FROM_UID );
		long lUID			= (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( lUID							);		//보물 uid
	}
	/// <summary>
	/// Seven elements: a level int, a search string, an EGrade written as a byte, then four
	/// booleans at indexes 3 to 6.
	/// </summary>
	public void RequestMsg_Gen_Market_List(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_GEN_MARKET_LIST );
		
		int			nLV			= (int)aobjValue[0];
		string		strSearch	= (string)aobjValue[1];
		EGrade		eGrade 		= (EGrade)aobjValue[2];
		m_pTNet.m_cSendData.m_pData.WriteInt32( nLV								);		//점령 장교 Lv 이상
		m_pTNet.m_cSendData.m_pData.WriteNameString(strSearch					);		//장교 주인 이름
		m_pTNet.m_cSendData.m_pData.WriteInt8(	(sbyte)eGrade					);		//장교 등급
		
		// The four flags are written in index order with no count, so the server expects exactly
		// four.
		for(int i=0; i<4; ++i)
		{
			bool bValue	= (bool)aobjValue[3+i];
			m_pTNet.m_cSendData.m_pData.WriteBoolean(bValue						);		//1혹은 2 or 4혹은 3
		}
	}

	/// <summary>
	/// Writes position, formation and name, then a general UID and army type for each of the 12
	/// formation slots that is active.
	/// </summary>
	public void RequestMsg_Corps_Set( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_CORPS_SET );
		
		CorpsData pData = (CorpsData)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8((sbyte)pData.m_nPos				);		//장교단 pos
		m_pTNet.m_cSendData.m_pData.WriteInt8((sbyte)pData.m_nFormation			);		//진법
		m_pTNet.m_cSendData.m_pData.WriteNameString(pData.m_strName				);		//장교단 명

		for( int i=0; i<12; ++i )
		{
			// Slots whose attack type is NONE are skipped and no count is written, so the number
			// of pairs equals the formation's active slots. For example, a formation with 5 active
			// slots sends 5 pairs.
			if( pData.m_pTFm.aeAtkType[i] == EAtkType.NONE ) continue;
			
			m_pTNet.m_cSendData.m_pData.WriteInt64( pData.m_apTroop[i].m_lGenUID	);		//배치 장교
			m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)pData.m_apTroop[i].m_eArmyType	);		//해당 장교 도총 종류
		}
	}
	/// <summary>
	/// Sends only the corps position from the CorpsData in element 0.
	/// </summary>
	public void RequestMsg_Corps_Init( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_CORPS_INIT );
		CorpsData pData = (CorpsData)aobjValue[0];
		m_pTNet.m_cSendData.m_pData.WriteInt8((sbyte)pData.m_nPos				);		//장교단 pos
	}
	/// <summary>
	/// The bool comes first in both the array and the payload; the corps is element 1.
	/// </summary>
	public void RequestMsg_Corps_State_Def(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CORPS_STATE_DEF );
		
		bool bDef = (bool)aobjValue[0];
		CorpsData pData = (CorpsData)aobjValue[1];
		m_pTNet.m_cSendData.m_pData.WriteBoolean(bDef							);		//분리/합체 여부
		m_pTNet.m_cSendData.m_pData.WriteInt8((sbyte)pData.m_nPos				);		//장교단 pos
	}
	/// <summary>
	/// Map index, X and Y narrowed to 16 bits, then the retry flag.
	/// </summary>
	public void RequestMsg_Map_Tile_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_MAP_TILE_INFO );
		
		int		nIdx		= (int)aobjValue[0];
		int		nTileX		= (int)aobjValue[1];
		int		nTileY		= (int)aobjValue[2];
		bool	bRetry		= (bool)aobjValue[3];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nIdx						);		//타일 맵 idx
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nTileX					);		//타일 x축
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nTileY					);		//타일 y축
		m_pTNet.m_cSendData.m_pData.WriteBoolean(	bRetry						);		//오류를 받고 다시 시도
	
	}
	/// <summary>
	/// Two ints, each narrowed to a byte.
	/// </summary>
	public void RequestMsg_Map_Search(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_MAP_SEARCH );
		
		int	nGetType	= (int)aobjValue[0];
		int	nSubType	= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nGetType					);		//정보를 요구하는 방식 0 : objuid 1: 명령부01234 2: 건물(채광)3: 건물(물류)
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nSubType					);		//0:자기 사령부 1:다른 사령부 2:정찰, 0:팜 1: 벌목, 2: 급료, 3: 광산
	}
	/// <summary>
	/// Tile X as 16 bits, map UID as 32 bits, subtype as a byte.
	/// </summary>
	public void RequestMsg_Map_Click_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_MAP_CLICK_INFO );
		int nTileX		= (int)aobjValue[0];
		int nMapUID		= (int)aobjValue[1];
		int nSubType	= (int)aobjValue[2];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nTileX					);		//타일 x
		m_pTNet.m_cSendData.m_pData.WriteInt32( nMapUID							);		//맵 UID
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nSubType					);		//0: 사령부, 1: 건물 2: 정찰
	}

	/// <summary>
	/// Tile X as 16 bits and map UID as 32 bits. The base info request below is identical apart
	/// from the header.
	/// </summary>
	public void RequestMsg_Map_Pop_Detail(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_MAP_POP_DETAIL );
		
		int	nTileX		= (int)aobjValue[0];
		int	nMapUID		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16(	(short)nTileX					);		//타일 x
		m_pTNet.m_cSendData.m_pData.WriteInt32(	nMapUID							);		//맵 UID
	}
	/// <summary>
	/// Same two fields as the pop detail request.
	/// </summary>
	public void RequestMsg_Map_Base_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_MAP_BASE_INFO );
		
		int	nTileX		= (int)aobjValue[0];
		int	nMapUID		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16(	(short)nTileX					);		//타일 x
		m_pTNet.m_cSendData.m_pData.WriteInt32(	nMapUID							);		//맵 UID
	}
	/// <summary>
	/// Writes the corps position, then level and count for each active formation slot (same skip
	/// rule as the corps set request). Then come four 64-bit resource amounts, the target tile, the
	/// map index and the move type.
	/// </summary>
	public void RequestMsg_Map_War_Tar_To(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_TAR_TO );
		
		CorpsData	pCorps = (CorpsData)aobjValue[0];
		int nTileX		= (int)aobjValue[1];
		int	nTileY		= (int)aobjValue[2];
		int	nMapIdx		= (int)aobjValue[3];
		ETarToType	eType = (ETarToType)aobjValue[4];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)pCorps.m_nPos				);		//장교단 pos

		// No count precedes these entries. Their number follows from how many of the 12 slots are
		// active.
		for( int i=0; i<12; ++i )
		{
			if(EAtkType.NONE == pCorps.m_pTFm.aeAtkType[i]) continue;
			m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)pCorps.m_apTroop[i].m_nLV);	//병종 레벨
			m_pTNet.m_cSendData.m_pData.WriteInt32( pCorps.m_apTroop[i].m_nCnt		);	//장교 병력
		}

		// Exactly four entries are read from m_alResCnt, so that array must have at least four
		// elements.
		for (int i=0; i<4; ++i)
		{
			m_pTNet.m_cSendData.m_pData.WriteInt64( pCorps.m_alResCnt[i]		);		//자원 수량
		}
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nTileX					);		//x
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nTileY					);		//y
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nMapIdx					);		//맵 번호
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eType						);		//이동 타입
		
	}
	/// <summary>
	/// Index as 16 bits, map index as a byte, the long map UID narrowed to 32 bits, direction as a
	/// byte.
	/// </summary>
	public void RequestMsg_Map_War_Tar_Arrive(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_TAR_ARRIVE );
		
		int nIdx		= (int)aobjValue[0];
		int nMapIdx		= (int)aobjValue[1];
		long lMapUID	= (long)aobjValue[2];
		int nMapDir		= (int)aobjValue[3];

		m_pTNet.m_cSendData.m_pData.WriteInt16(	(short)nIdx						);		//Index
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nMapIdx					);		//맵 번호
		m_pTNet.m_cSendData.m_pData.WriteInt32(	(int)lMapUID					);		//맵 UID
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nMapDir					);		//맵 방향
	}
	/// <summary>
	/// The index goes out as a single byte here, while the arrive request sends its index as 16
	/// bits.
	/// </summary>
	public void RequestMsg_Map_War_Tar_Return_Home(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_TAR_RETURN_HOME );
		
		int nIdx		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nIdx						);		//Index
	}

	/// <summary>
	/// Scout type as a byte, then tile X and Y as 16 bits.
	/// </summary>
	public void RequestMsg_Map_War_Tar_Scout_To(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_TAR_SCOUT_TO );
		
		int nType		= (int)aobjValue[0];

		int nTileX		= (int)aobjValue[1];
		int nTileY		= (int)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//정찰조 구별 ( 0~2 : 사령부(0=공설, 1=사설, 2=남은자원), 3=건물, 4=몬스터 )

		m_pTNet.m_cSendData.m_pData.WriteInt16(	(short)nTileX					);		//타일 x 축
		m_pTNet.m_cSendData.m_pData.WriteInt16(	(short)nTileY					);		//타일 y 축

	}
	/// <summary>
	/// Element 0 must be a boxed sbyte. The rank is narrowed to 16 bits. The lord ranking request
	/// below has the same layout.
	/// </summary>
	public void RequestMsg_Ranking_Alliance_Top( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_RANKING_ALLIANCE_TOP );
		sbyte	abyKind = (sbyte)aobjValue[0];
		int	nMyRank = (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( abyKind							);		//Ranking Kind
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nMyRank					);		//User MyRank
	}
	/// <summary>
	/// Same layout as the alliance ranking request.
	/// </summary>
	public void RequestMsg_Ranking_Lord_Top( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_RANKING_LORD_TOP );
		sbyte	abyKind = (sbyte)aobjValue[0];
		int	nMyRank = (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt8( abyKind							);		//Ranking Kind
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nMyRank					);		//User MyRank
	}
	/// <summary>
	/// The long UID is narrowed to 32 bits.
	/// </summary>
	public void RequestMsg_Ranking_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_RANKING_INFO );
		
		long		lUID		= (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lUID						);		//UID
	}
	/// <summary>
	/// One int narrowed to a byte. The buy and sell requests below have the same shape.
	/// </summary>
	public void RequestMsg_Port_Shop_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_PORT_SHOP_INFO );
		
		int		nCnt		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCnt						);		//lv0101
	}
	/// <summary>
	/// One int narrowed to a byte.
	/// </summary>
	public void RequestMsg_Port_Shop_Buy(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_PORT_SHOP_BUY );
		
		int		nCode		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCode						);		//lv0101
	}
	/// <summary>
	/// One int narrowed to a byte.
	/// </summary>
	public void RequestMsg_Port_Shop_Sell(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_PORT_SHOP_SELL );
		
		int		nCode		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCode						);		//수확물 lv
	}
	/// <summary>
	/// The long id is narrowed to 32 bits.
	/// </summary>
	public void RequestMsg_Union_Def_Send_Back(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_UNION_DEF_SEND_BACK );
		
		long		lID		= (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lID						);		//UID
	}
	/// <summary>
	/// Type and corps position as bytes; the third value keeps its full 32 bits.
	/// </summary>
	public void RequestMsg_War_Rally_Breakup(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_RALLY_BREAKUP );

		int		nType		= (int)aobjValue[0];
		int		nCorpsPos	= (int)aobjValue[1];
		int		nLv			= (int)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//0:방어, 1:맵, 2:캠프
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCorpsPos					);		//장교단
		m_pTNet.m_cSendData.m_pData.WriteInt32( nLv								);
	}
	/// <summary>
	/// Map UID narrowed to 32 bits, then the type byte.
	/// </summary>
	public void RequestMsg_War_Rally_Cancel(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_RALLY_CANCEL );

		long		lMapUID	= (long)aobjValue[0];
		int		nType		= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lMapUID					);		//맵 UID
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		
	}

	/// <summary>
	/// Type and corps position as bytes, time as 16 bits, item key as 32 bits.
	/// </summary>
	public void RequestMsg_Port_Move_Accel(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_MOVE_ACCEL );

		int nType	= (int)aobjValue[0];
		int nCorpsPos	= (int)aobjValue[1];
		int nNeedTime	= (int)aobjValue[2];
		int nKey	= (int)aobjValue[3];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//0:방어, 1:맵, 2:캠프
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCorpsPos					);		//장교단
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nNeedTime				);		//가속할 시간
		m_pTNet.m_cSendData.m_pData.WriteInt32( nKey							);		//가속에 사용 할 아이템
	}
	/// <summary>
	/// Same type and corps prefix as the move accel request, but the key is narrowed to 16 bits
	/// here.
	/// </summary>
	public void RequestMsg_War_Move_Return(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_MOVE_RETURN );
		
		int nType		= (int)aobjValue[0];
		int nCorpsPos	= (int)aobjValue[1];
		int nKey		= (int)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//0:방어, 1:맵, 2:캠프
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCorpsPos					);		//장교단
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nKey						);		//지명수배 타겟
	}
	
	/// <summary>
	/// The position is sent as a full 32-bit value.
	/// </summary>
	public void RequestMsg_Union_Def_Corps(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_UNION_DEF_CORPS );
		
		int		nPos		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( nPos							);
	}

	/// <summary>
	/// The map UID goes out as 64 bits here, while the rally info request narrows it to 32.
	/// </summary>
	public void RequestMsg_War_Simul_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_SIMUL_INFO );
		
		long lMapUID		= (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( lMapUID							);		//맵 UID
	}

	/// <summary>
	/// One int narrowed to a byte.
	/// </summary>
	public void RequestMsg_War_Rally_Arrow_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_RALLY_ARROW_INFO );
		
		int nMoveType		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nMoveType						);		//움직임
	}

	/// <summary>
	/// Map UID narrowed to 32 bits, then the move type byte.
	/// </summary>
	public void RequestMsg_War_Rally_Info(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_WAR_RALLY_INFO );
		
		long lMapUID		= (long)aobjValue[0];
		int nMoveType		= (int)aobjValue[1];
		
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lMapUID					);		//맵 UID
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nMoveType					);		//움직임
	}

	/// <summary>
	/// Name via WriteNameString, tag via WriteString with a second argument of 3, introduction via
	/// WriteInfoString. The name change request writes name and tag the same way.
	/// </summary>
	public void RequestMsg_Alliance_Create( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_CREATE );
		
		string strName		= (string)aobjValue[0];
		string strTag		= (string)aobjValue[1];
		string strIntroduce	= (string)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteNameString( strName					);		//장맹 이름
		m_pTNet.m_cSendData.m_pData.WriteString( strTag, 3						);		//장맹 태그
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strIntroduce				);		//장맹 소개
	}
	/// <summary>
	/// Alliance UID as 64 bits and server number as 32 bits.
	/// </summary>
	public void RequestMsg_Alliance_Join(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_JOIN );
		
		long lUID		= (long)aobjValue[0];
		int nServerNo	= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( lUID							);		//장맹 UID
		m_pTNet.m_cSendData.m_pData.WriteInt32( nServerNo						);		//서버 UID
	}
	/// <summary>
	/// Element 0 must be a boxed sbyte; the index keeps its full 32 bits.
	/// </summary>
	public void RequestMsg_Alliance_Info( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_INFO );
		
		sbyte	abyGetType	= (sbyte)aobjValue[0];
		int		nGIdx		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( abyGetType						);		//장맹 타입 0:uid정보받기, 1:tag만으로 정보 받기
		m_pTNet.m_cSendData.m_pData.WriteInt32(nGIdx							);		//장맹 idx
	}
	/// <summary>
	/// One 32-bit alliance index.
	/// </summary>
	public void RequestMsg_Alliance_Member_List( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_MEMBER_LIST );
		
		int		nGIdx		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt32(nGIdx							);		//장맹 idx
	}
	/// <summary>
	/// Target UID narrowed to 32 bits, then the grade as a byte.
	/// </summary>
	public void RequestMsg_Alliance_Increase(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_INCREASE );
		
		long lUID = (long)aobjValue[0];
		EGuildMemberGrade	eType	= (EGuildMemberGrade)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lUID						);		//장맹 승진자 uid
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eType						);		//강등 or 승진 하는 유저 현재 등급
	}
	/// <summary>
	/// One UID narrowed to 32 bits. The leader transfer request below has the same shape.
	/// </summary>
	public void RequestMsg_Alliance_Kickout(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_KICKOUT );
		
		long lUID = (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lUID						);		//강퇴할 유저 UID
	}
	/// <summary>
	/// One UID narrowed to 32 bits.
	/// </summary>
	public void RequestMsg_Alliance_Transfer_Leader(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_TRANSFER_LEADER );
		
		long lUID = (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lUID						);		//장맹주 위임 할 장교 uid
	}
	/// <summary>
	/// Derives a change type by comparing the new values with the current guild, so
	/// m_pUser.m_pGuild and both strings must be non-null.
	/// </summary>
	public void RequestMsg_Alliance_Name_Change(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_NAME_CHANGE );
		
		string strName	= (string)aobjValue[0];
		string strTag	= (string)aobjValue[1];
		
		// The type is 0 when both name and tag differ, 1 when only the name differs, and 2
		// otherwise. For example, the same name with a new tag gives 2, and unchanged values also
		// give 2.
		int nType = 0;
		
		if(!strName.Equals(m_pUser.m_pGuild.m_strName) && !strTag.Equals(m_pUser.m_pGuild.m_strTag) ) nType = 0;
		else if(!strName.Equals(m_pUser.m_pGuild.m_strName) ) nType = 1;
		else nType = 2;
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//변경 타입
		m_pTNet.m_cSendData.m_pData.WriteNameString( strName					);		//장맹 이름
		m_pTNet.m_cSendData.m_pData.WriteString( strTag, 3						);		//장맹 태그
	}
	/// <summary>
	/// One string written with WriteInfoString.
	/// </summary>
	public void RequestMsg_Alliance_Notice_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_NOTICE_SET );
		
		string strNotice	= (string)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInfoString( strNotice					);		//장맹 공지
	}

	/// <summary>
	/// Type and subtype as bytes, value narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_Alliance_Option_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_OPTION_SET );

		int nType = (int)aobjValue[0];
		int nSubType = (int)aobjValue[1];
		int nValue = (int)aobjValue[2];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//옵션 타입
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nSubType					);		//서브 타입
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nValue					);		//값
	}
	
	/// <summary>
	/// One 32-bit index.
	/// </summary>
	public void RequestMsg_Alliance_Invite_User_List(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_INVITE_USER_LIST );

		int nIdx = (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)nIdx						);		//우편 목록 인덱스
	}
	/// <summary>
	/// Recipient UID narrowed to 32 bits.
	/// </summary>
	public void RequestMsg_Alliance_Invite_Send(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_INVITE_SEND );
		
		long lUID			= (long)aobjValue[0];
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lUID						);		//받는 사람
	}
	/// <summary>
	/// Decision as a byte, then the post index narrowed from long to 32 bits.
	/// </summary>
	public void RequestMsg_Alliance_Member_Verify(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_MEMBER_VERIFY );
		
		int nType			= (int)aobjValue[0];
		long lPostIdx		= (long)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//0:거절, 1:승인
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lPostIdx					);		//우편 목록 인덱스
	}
	/// <summary>
	/// The flag value is sent as a full 64-bit field.
	/// </summary>
	public void RequestMsg_Alliance_Flag_Icon_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_FLAG_ICON_SET );
		
		long lFlag			= (long)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt64( (long)lFlag						);		//깃발
	}
	/// <summary>
	/// Same length-prefixed byte layout as the user custom set request, but without the leading
	/// delete flag.
	/// </summary>
	public void RequestMsg_Alliance_Flag_Custom_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_FLAG_CUSTOM_SET );

		byte[]	abyData	= (byte[])aobjValue[0];

		int nSize = abyData.Length;
		m_pTNet.m_cSendData.m_pData.WriteInt32(		nSize						);		//Custom Size
		m_pTNet.m_cSendData.m_pData.WriteBytes(		abyData						);		//Custom Data
		
	}
	/// <summary>
	/// Element 0 must be an EResItem; it is written as one byte.
	/// </summary>
	public void RequestMsg_Alliance_Depot_Divide(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_DEPOT_DIVIDE );
		
		EResItem	eType		= (EResItem)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eType						);		//자원 종류
	}
	/// <summary>
	/// The array holds grade then index, but the wire order is reversed: the 32-bit index is
	/// written first, then the grade byte.
	/// </summary>
	public void RequestMsg_Alliance_Relationship_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_RELATIONSHIP_SET );
		
		EFriendshipGrade	eType		= (EFriendshipGrade)aobjValue[0];
		int					nIdx		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( nIdx							);		//Guild id
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eType						);		//관계 등급
	}
	/// <summary>
	/// One 32-bit alliance index.
	/// </summary>
	public void RequestMsg_Alliance_Relationship_Accept(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_RELATIONSHIP_ACCEPT );
		
		int					nIdx		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt32( nIdx							);		//제안한 장맹 id
	}
	/// <summary>
	/// Decision as a byte, then the target index as 32 bits.
	/// </summary>
	public void RequestMsg_Alliance_Relationship_Cancel(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_RELATIONSHIP_CANCEL );
		
		int nRequest	= (int)aobjValue[0];
		int nTargetIdx	= (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nRequest					);		//0:거절, 1:취소
		m_pTNet.m_cSendData.m_pData.WriteInt32( nTargetIdx						);		//장맹 요청 목록 Global-Id
	}
	
	/// <summary>
	/// Type byte, name string, then the page as 32 bits.
	/// </summary>
	public void RequestMsg_Alliance_Search(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_SEARCH );
		
		int				nType		= (int)aobjValue[0];
		string					strName		= (string)aobjValue[1];
		int			nPage		= (int)aobjValue[2];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//검색 타입
		m_pTNet.m_cSendData.m_pData.WriteNameString( strName					);		//검색 이름
		m_pTNet.m_cSendData.m_pData.WriteInt32( nPage							);		//페이지
	}
	/// <summary>
	/// Same layout as the general shop purchase: 16-bit code then 32-bit id.
	/// </summary>
	public void RequestMsg_Alliance_Shop_Buy(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_SHOP_BUY );

		int nCode = (int)aobjValue[0];
		int nUID = (int)aobjValue[1];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//상품 코드
		m_pTNet.m_cSendData.m_pData.WriteInt32( nUID							);		//상품 ID
	}
	/// <summary>
	/// One int code narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_Alliance_Shop_Item_Set(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_SHOP_ITEM_SET );

		int nCode = (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nCode					);		//상품 코드
	}
	
	/// <summary>
	/// One 32-bit index.
	/// </summary>
	public void RequestMsg_Alliance_War_Do_List( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_WAR_DO_LIST );

		int nIdx = (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)nIdx						);		//우편 목록 인덱스
	}
	/// <summary>
	/// Same count-and-entries layout as the castle scout detail request.
	/// </summary>
	public void RequestMsg_Alliance_War_Obj_Info( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_WAR_OBJ_INFO );
		
		List<Guild_WarData_UserID> aList	= (List<Guild_WarData_UserID>)aobjValue[0];
		
		int nCnt = aList.Count;
		
		m_pTNet.m_cSendData.m_pData.WriteInt16(	(short)nCnt							);		//Data Count
		
		for(int i=0; i<nCnt; ++i ) 
		{
			m_pTNet.m_cSendData.m_pData.WriteInt32(	(int)aList[i].m_lUID					);		//Report UID
			m_pTNet.m_cSendData.m_pData.WriteInt8(aList[i].m_byValue							);		//Value
		}
	}
	/// <summary>
	/// Index, study kind and count, each narrowed to a byte.
	/// </summary>
	public void RequestMsg_Alliance_Technology_Con( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_TECHNOLOGY_CON );

		int				nIdx		= (int)aobjValue[0];
		EStudyKind		eType		= (EStudyKind)aobjValue[1];
		int				nCount		= (int)aobjValue[2];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nIdx						);		//기술 index
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eType						);		//학문 종류
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nCount					);		//횟수
	}
	/// <summary>
	/// One index narrowed to a byte.
	/// </summary>
	public void RequestMsg_Alliance_Technology_Init( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_TECHNOLOGY_CNT_INIT );
		
		int				nIdx		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nIdx						);		//기술 index
	}
	/// <summary>
	/// Index and priority, each as a byte.
	/// </summary>
	public void RequestMsg_Alliance_Technology_Priority_Set( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_TECHNOLOGY_PRIORITY_SET );
		
		int				nIdx		= (int)aobjValue[0];
		int				nPriority	= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nIdx						);		//기술 index
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nPriority					);		//우선 순위
	}
	/// <summary>
	/// One index narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_Alliance_Help( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_HELP );
		
		int				nIdx		= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nIdx						);		//도움 index
	}
	
	/// <summary>
	/// Type as a byte, then world X, world Y and building index as 16 bits each.
	/// </summary>
	public void RequestMsg_Alliance_Build_Create( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_BUILD_CREATE );
		
		int				nType		= (int)aobjValue[0];
		int				nWorldX		= (int)aobjValue[1];
		int				nWorldY		= (int)aobjValue[2];
		int				nBuildIdx	= (int)aobjValue[3];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//교역소, 도구제작소
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nWorldX					);		//월드 x
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nWorldY					);		//월드 y
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nBuildIdx				);		//건물 index
	}
	/// <summary>
	/// The building id is sent as a full 32-bit value.
	/// </summary>
	public void RequestMsg_Alliance_Build_Delete( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_BUILD_DELETE );
		
		int				nType		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( nType							);		//건물 id
	}
	/// <summary>
	/// Recovery type as a byte, then the building id as 32 bits.
	/// </summary>
	public void RequestMsg_Alliance_Build_Recovery( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ALLIANCE_BUILD_RECOVERY );
		
		int				nType		= (int)aobjValue[0];
		int				nType2		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//복구 타입
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)nType2						);		//건물 id
	}

	/// <summary>
	/// One config index narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_INFO( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_INFO );

		int acConfigIndex			= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)acConfigIndex			);
	}

	/// <summary>
	/// UID narrowed to 32 bits, then the config index as 16 bits.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_GRADE_INFO( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_GRADE_INFO );
		
		long	lUID		= (long)aobjValue[0];
		int	nConfigIndex	= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lUID						);
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nConfigIndex				);
	}

	/// <summary>
	/// Both values are sent as 32-bit fields.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_GRADE_SET( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_GRADE_SET );
		
		long	lUID		= (long)aobjValue[0];
		int	nGrade		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lUID						);
		m_pTNet.m_cSendData.m_pData.WriteInt32(  nGrade							);
	}

	/// <summary>
	/// One nation value narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_NATION_SET( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_NATION_SET );

		int	nNation		= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nNation					);
	}

	/// <summary>
	/// One string written with WriteNameString.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_NAME_SET( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_NAME_SET );
		
		string	StrName	= (string)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteNameString( StrName					);
	}

	/// <summary>
	/// One int narrowed to a byte.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_RES_SET( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_RES_SET );
		
		int	nResKind	= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nResKind					);
	}

	/// <summary>
	/// UID narrowed to 32 bits, then the package index as 32 bits.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_PACKAGE_SET( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_PACKAGE_SET );

		long	lUID		= (long)aobjValue[0];
		int	nPackIndex		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)lUID						);
		m_pTNet.m_cSendData.m_pData.WriteInt32( nPackIndex						);
	}

	/// <summary>
	/// One rate narrowed to a byte. The reward set request below has the same shape.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_TAX_SET( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_TAX_SET );
		
		int	nRate	= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nRate					);
	}

	/// <summary>
	/// One rate narrowed to a byte.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_REWARD_SET( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_REWARD_SET );
		
		int	nRate	= (int)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nRate						);
	}

	/// <summary>
	/// Header only; aobjData is not read.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_REWARD_GET( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_REWARD_GET );
	}
	
	/// <summary>
	/// Takes one config index from element 0.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_EMPEROR_RECORD( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_EMPEROR_RECORD );
		
		int	nConfigIndex	= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (sbyte)nConfigIndex				);
	}
	
	/// <summary>
	/// Header only; aobjData is not read.
	/// </summary>
	public void RequestMsg_ATK_CASTLE_POINT_RANK( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_ATK_CASTLE_POINT_RANK );
	}

	/// <summary>
	/// One 32-bit index. The guild chat request below is identical apart from the header.
	/// </summary>
	public void RequestMsg_Chat_realm( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_CHAT_REALM );
		
		int	nLastIdx	= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)nLastIdx					);		//채팅 내역 index
	}
	/// <summary>
	/// Same layout as the realm chat request, under REQ_CHAT_ALLIANCE.
	/// </summary>
	public void RequestMsg_Chat_Guild( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_CHAT_ALLIANCE );
		
		int	nLastIdx	= (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt32( (int)nLastIdx					);		//채팅 내역 index
	}
	/// <summary>
	/// Channel type as a byte, then the message via WriteInfoString.
	/// </summary>
	public void RequestMsg_Chat_Send(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CHAT_SEND );

		int	nType		= (int)aobjValue[0];
		string	strMsg		= (string)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)nType						);		//채팅 타입
		m_pTNet.m_cSendData.m_pData.WriteInfoString(strMsg						);		//하려는 메세지
	}
	/// <summary>
	/// Chat kind byte and 32-bit message index, then the target language as a name string and the
	/// original text as an info string.
	/// </summary>
	public void RequestMsg_Chat_Translate(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CHAT_TRANSLATE );
		
		EChattingPos	eKind		= (EChattingPos)aobjValue[0];
		int		nTalkIdx	= (int)aobjValue[1];
		string	strTargetLanguage		= (string)aobjValue[2];
		string	strOriginString		= (string)aobjValue[3];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)eKind						);		//채팅 종류
		m_pTNet.m_cSendData.m_pData.WriteInt32( nTalkIdx						);		//채팅 index
		m_pTNet.m_cSendData.m_pData.WriteNameString(strTargetLanguage			);		//번역 할 언어
		m_pTNet.m_cSendData.m_pData.WriteInfoString(strOriginString				);		//원문 메세지
	}
	/// <summary>
	/// Target UID narrowed to 32 bits, then the message index.
	/// </summary>
	public void RequestMsg_Chat_Report(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_CHAT_REPORT );
		
		long	lUID			= (long)aobjValue[0];
		int	nTalkIdx		= (int)aobjValue[1];
		
		m_pTNet.m_cSendData.m_pData.WriteInt32(	(int)lUID						);		//대상자
		m_pTNet.m_cSendData.m_pData.WriteInt32( nTalkIdx						); 		//채팅 index
	}

	/// <summary>
	/// Element 0 must be an ETutoKind; it is written as a byte.
	/// </summary>
	public void RequestMsg_Tuto_Clear(object[] aobjValue)
	{
		m_pNet.RequestHeader( EProtocol.REQ_TUTO_CLEAR );

		ETutoKind	eType	= (ETutoKind)aobjValue[0];
		
		m_pTNet.m_cSendData.m_pData.WriteInt8(	(sbyte)eType					);		//튜토리얼 종류
	}

	/// <summary>
	/// One int sent as a full 32-bit value.
	/// </summary>
	public void RequestMsg_Event_Info_Detail( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_EVENT_INFO_DETAIL );

		int eType = (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt32( eType						);		//이벤트 타입
	}

	/// <summary>
	/// One int narrowed to 16 bits.
	/// </summary>
	public void RequestMsg_Event_LordRebel_Start( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_EVENT_LORDREBEL_START );

		int nPos = (int)aobjValue[0];

		m_pTNet.m_cSendData.m_pData.WriteInt16( (short)nPos						);		//0: 습격 1 : 수비
	}

	/// <summary>
	/// Writes the corps position and, for each active formation slot, the level and troop count.
	/// This is the same per-slot body as the war target request, without resources or a
	/// destination.
	/// </summary>
	public void RequestMsg_Event_Emperor_Corps_Set( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_EVENT_EMPEROR_CORPS_SET );

		CorpsData pData = (CorpsData)aobjValue[0];		
		m_pTNet.m_cSendData.m_pData.WriteInt8((sbyte)pData.m_nPos				);		//장교단 pos

		// Slots with attack type NONE are skipped and no count precedes the entries.
		for( int i=0; i<12; ++i )
		{
			if( pData.m_pTFm.aeAtkType[i] == EAtkType.NONE ) continue;
			
			m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)pData.m_apTroop[i].m_nLV);	// 병종 레벨
			m_pTNet.m_cSendData.m_pData.WriteInt32( pData.m_apTroop[i].m_nCnt		);	// 장교 병력
		}
	}

	/// <summary>
	/// One int narrowed to a byte.
	/// </summary>
	public void RequestMsg_Event_Luck_Start( object[] aobjValue )
	{
		m_pNet.RequestHeader( EProtocol.REQ_EVENT_LUCK_START );	
		
		int type = (int)aobjValue[0];	

		m_pTNet.m_cSendData.m_pData.WriteInt8( (sbyte)type	);
	}

	#endregion ------------------------


	#region RESPONSE ------------------

	/// <summary>
	/// Handles one received message. A pending command that matches and has a callback consumes the
	/// message, and nothing else runs. A matching command without a callback is cleared and the
	/// message continues. An outcome of ushort.MaxValue shows the generic error. Anything left goes
	/// to the RES_ switch.
	/// </summary>
	public void ResponseMsg(EProtocol enCmd, ushort ushOutCode)
	{
		// Check_Protocol decides whether enCmd answers the pending command. Only then does the
		// callback take over, and the switch below is skipped for that message.
		if(m_pNet.m_pNowCmd != null && m_pNet.m_pNowCmd.Check_Protocol(enCmd) && m_pNet.m_pNowCmd.callback != null)
		{
			// Stored before the callback runs so the callback can read the arguments it was
			// requested with through m_objValue.
			m_pTNet.m_cRecvData.m_objValue = m_pNet.m_pNowCmd.aobjData;
			m_pNet.m_pNowCmd.callback(m_pTNet.m_cRecvData, ushOutCode);
			// Cleared only after the callback returns, so the same pending command cannot receive
			// a second response.
			m_pNet.m_pNowCmd = null;
			return;
		}
		else if( m_pNet.m_pNowCmd != null && m_pNet.m_pNowCmd.Check_Protocol(enCmd) && m_pNet.m_pNowCmd.callback == null)
		{
			// The pending command is dropped without a callback, and processing continues to the
			// error check and the switch.
			m_pNet.m_pNowCmd = null;
		}

		// 65535 is treated as a generic failure for any command not consumed by a callback, and
		// the switch is skipped.
		if( ushOutCode == ushort.MaxValue )
		{
			m_pNet.Start_ErrorMsg_Base(null);
			m_pNet.m_pNowCmd = null;
			return;
		}

		// Only the listed RES_ messages have handlers. Any other command is ignored here once the
		// checks above have run.
		switch(enCmd)
		{
		case EProtocol.RES_SYSTEM_MSG:															ResponseMsg_SystemMsg(m_pTNet.m_cRecvData, ushOutCode);					break;

		case EProtocol.RES_CONFIG_NOTIFICATIONS:												ResponseMsg_Config_Notifications(m_pTNet.m_cRecvData, ushOutCode);			break;

		case EProtocol.RES_SERVER_TIME:															ResponseMsg_SyncTime(m_pTNet.m_cRecvData.m_pData);							break;
		case EProtocol.RES_POST_SYNC_INFO:														ResponseMsg_Post_SyncInfo(m_pTNet.m_cRecvData.m_pData);						break;
		case EProtocol.RES_CASTLE_SCOUT_SYNC:													ResponseMsg_Castle_Scout_SyncInfo(m_pTNet.m_cRecvData.m_pData);				break;
		// Stamina is loaded directly from the stream by the user object; no handler method sits in
		// between.
		case EProtocol.RES_CASTLE_STAMINA:														m_pUser.Load_Stamina(m_pTNet.m_cRecvData.m_pData);							break;
		case EProtocol.RES_CASTLE_SYNC_INFO:													ResponseMsg_Castle_SyncInfo(m_pTNet.m_cRecvData.m_pData);					break;
		case EProtocol.RES_CASTLE_SYNC_LVUP_POP:												ResponseMsg_Castle_Sync_Lvup_Pop(m_pTNet.m_cRecvData.m_pData);				break;

		// Both count messages share one handler and therefore the same three-counter layout.
		case EProtocol.RES_ALLIANCE_COUNT_SYNC:
		case EProtocol.RES_ALLIANCE_COUNT:														ResponseMsg_Alliance_Count_Sync(m_pTNet.m_cRecvData.m_pData);				break;
		case EProtocol.RES_ALLIANCE_MEMBER_VERIFY_SYNC:											ResponseMsg_Alliance_Member_Verify_Sync(m_pTNet.m_cRecvData.m_pData);		break;
		
		case EProtocol.RES_CORPS_SYNC:															ResponseMsg_Corps_Sync(m_pTNet.m_cRecvData.m_pData);						break;
		
		case EProtocol.RES_MAP_SYNC_INFO:														ResponseMsg_Map_Sync_Info(m_pTNet.m_cRecvData.m_pData);						break;

		case EProtocol.RES_ALLIANCE_WAR_DO_SYNC:												ResponseMsg_Alliance_War_Do_Sync(m_pTNet.m_cRecvData.m_pData);						break;
		case EProtocol.RES_ALLIANCE_TECHNOLOGY_SYNC:											ResponseMsg_Alliance_Technology_Sync(m_pTNet.m_cRecvData.m_pData);		break;
		case EProtocol.RES_ALLIANCE_HELP_SYNC:													ResponseMsg_Alliance_Help_Sync(m_pTNet.m_cRecvData.m_pData);			break;
		case EProtocol.RES_ALLIANCE_BUILD_SYNC:													ResponseMsg_Alliance_Build_Sync(m_pTNet.m_cRecvData.m_pData);			break;

		case EProtocol.RES_CHAT_SEND:															ResponseMsg_Chat_Send(m_pTNet.m_cRecvData.m_pData, ushOutCode);				break;
		case EProtocol.RES_MAP_GATHER_COOL:														ResponseMsg_Map_Gather_Cool(m_pTNet.m_cRecvData.m_pData);					break;
		case EProtocol.RES_CASTLE_SYNC_DEF_POS:													ResponseMsg_CASTLE_SYNC_DEF_POS(m_pTNet.m_cRecvData.m_pData);				break;
		case EProtocol.RES_ALLIANCE_STATE_EVENT:													ResponseMsg_ALLIANCE_STATE_EVENT(m_pTNet.m_cRecvData.m_pData);				break;

		case EProtocol.RES_ATK_CASTLE_INFO:														ResponseMsg_ATK_CASTLE_INFO(m_pTNet.m_cRecvData.m_pData);					break;
		case EProtocol.RES_ATK_CASTLE_GRADE_INFO:												ResponseMsg_ATK_CASTLE_GRADE_INFO(m_pTNet.m_cRecvData.m_pData);				break;
		case EProtocol.RES_ATK_CASTLE_INFO_SYNC:												ResponseMsg_ATK_CASTLE_INFO_SYNC(m_pTNet.m_cRecvData.m_pData);				break;
		case EProtocol.RES_ATK_CASTLE_POINT_SYNC:												ResponseMsg_ATK_CASTLE_POINT_SYNC(m_pTNet.m_cRecvData.m_pData);				break;
		
		case EProtocol.RES_EVENT_POP_URL:														ResponseMsg_EVENT_POP_URL(m_pTNet.m_cRecvData.m_pData);						break;
		case EProtocol.RES_EVENT_HWANGREBEL_SYNC:												ResponseMsg_EVENT_HWANGREBEL_SYNC(m_pTNet.m_cRecvData.m_pData);				break;
		case EProtocol.RES_EVENT_LORDREBEL_SYNC:												ResponseMsg_EVENT_LORDREBEL_SYNC(m_pTNet.m_cRecvData.m_pData);				break;
		}
	}

	/// <summary>
	/// Reads one info string and shows it as a system message. ushOutCode is not used.
	/// </summary>
	public void ResponseMsg_SystemMsg(NetData data, ushort ushOutCode)
	{
		string strMsg = data.m_pData.ReadInfoString();
		
		m_pMsg.Start_SystemMsg( strMsg );
		return;
	}

	/// <summary>
	/// A NONE outcome shows center message 24. Any other outcome shows the generic error, and no
	/// payload is read either way.
	/// </summary>
	public void ResponseMsg_Config_Notifications(NetData data, ushort ushOutCode)
	{
		if( ushOutCode == (ushort)ENetError.NONE ) 
			m_pMsg.Set_CenterMsg( m_pStr.Get_CenterMsg(24) );
		else m_pNet.Start_ErrorMsg_Base(null);
	}
	
	# region SYNC ------------------------
	/// <summary>
	/// Reads one 32-bit time value and passes it on for server time sync.
	/// </summary>
	public void ResponseMsg_SyncTime(DataParser pData)
	{
		int nTime = pData.ReadInt32();

		m_pUtil.Set_Sync_ServerTime(nTime);
	}
	/// <summary>
	/// The true argument is passed through to LoadPostList; the whole stream is handed over.
	/// </summary>
	public void ResponseMsg_Post_SyncInfo(DataParser pData)
	{
		m_pUser.LoadPostList(pData, true);
	}

	/// <summary>
	/// The alarm object reads the scout sync payload itself.
	/// </summary>
	public void ResponseMsg_Castle_Scout_SyncInfo(DataParser pData)
	{
		m_pUser.m_pAlarm.Sync_Data(pData);
	}
	
	/// <summary>
	/// Fields are read in a fixed order: an optional resource block, army entries, bag items, then
	/// level data. Skipping any read would misalign everything after it.
	/// </summary>
	public void ResponseMsg_Castle_SyncInfo(DataParser pData)
	{
		// Only the value 1 means four 64-bit resource totals follow. Any other value skips them,
		// and the totals keep their previous values.
		int nGetRes = pData.ReadInt8();
		if( nGetRes == 1 ) 
		{
			for(int i=0; i<4; ++i )
			{
				m_pUser.m_alRes[i]			= pData.ReadInt64();
			}
		}
		int nSoldierCnt = pData.ReadInt8();
		// Reset before the loop so the flag ends up true only if an entry loaded in this message
		// has injured troops. Entries not resent do not keep it set.
		m_pUser.m_bInjury = false;
		for(int i=0; i<nSoldierCnt; ++i )
		{
			int nPos = pData.ReadInt8(),
				nPos2 = pData.ReadInt8();
			
			// The two bytes index m_apArmyCnt directly as outer and inner positions. The entry
			// then reads its own fields from the stream.
			m_pUser.m_apArmyCnt[nPos][nPos2].DataLoad(pData);
			
			if(m_pUser.m_apArmyCnt[nPos][nPos2].m_nInjury >0 ) m_pUser.m_bInjury = true;
		}
		
		// A 16-bit count of bag entries, each read by Set_Bag_Item_Data.
		int nBagCnt = pData.ReadInt16();
		for(int i=0; i<nBagCnt; ++i )
		{
			m_pUser.Set_Bag_Item_Data(pData);
		}
		
		m_pUser.Load_LV_Sync(pData);
	}

	/// <summary>
	/// Reads every record even when it is dropped, which keeps the stream aligned. Only records
	/// with m_nCnt above zero go into the popup list. The level-up popup opens even when the list
	/// ends up empty.
	/// </summary>
	public void ResponseMsg_Castle_Sync_Lvup_Pop(DataParser pData)
	{
		int nCnt = pData.ReadInt8();
		
		List<Post_Item> aPostList = new List<Post_Item>();
		for(int i=0; i<nCnt; ++i )
		{
			Post_Item pPost = new Post_Item();
			pPost.DataLoad(pData);
			
			if(0 < pPost.m_nCnt) aPostList.Add(pPost);
		}
		
		object[] aobjValue				= new object[1];
		aobjValue[0]					= aPostList;
		m_pMsg.Set_Msg(EMsgPopup.Msg_UserLvUP, 0, aobjValue);
		
	}

	/// <summary>
	/// The guild object reads the help sync payload itself.
	/// </summary>
	public void ResponseMsg_Alliance_Help_Sync(DataParser pData)
	{
		m_pUser.m_pGuild.Load_Sync_HelpData(pData);
	}
	/// <summary>
	/// Only a NONE outcome is processed, and other outcomes read nothing. The first byte picks the
	/// channel: 0 adds a line to all-chat, 1 adds a line to guild chat and applies the membership
	/// or building change that line carries. Any other value builds nothing but still reaches the
	/// final refresh.
	/// </summary>
	public void ResponseMsg_Chat_Send(DataParser pData, ushort ushOutCode)
	{
		if( ushOutCode == (ushort)ENetError.NONE ) 
		{
			int nType = pData.ReadInt8();
			
			Chat_Data pChat;
			//채팅 데이터 만들어.
			switch(nType)
			{
			case 0://Chat_All
				{
					//데이터 적용.
					pChat = new Chat_Data();
					pChat.Load_AllChat(pData);
					m_pUser.AddAllChat(pChat);
					m_pUser.SortChat();

					// Refreshes the chat screen when it is open. The check after the switch can
					// refresh it again.
					if( m_pInter.m_eState == EInterState.Inter_Chatting )
					{
						m_pInter.Reset_UI();
					}

				}
				break;
			case 1://Chat_Guild
				{
					//데이터 적용.
					pChat = new Chat_Data();
					pChat.Load_GuildChat(pData);
					
					m_pUser.AddGuildChat(pChat);
					m_pUser.SortGuildChat();
					
					// The guild chat line's m_nType selects the event. The cases read the user at
					// index 0 or index 1 of m_apUser depending on the event.
					switch((EGuildChatType)pChat.m_nType)
					{
					case EGuildChatType.JOIN:
						{
							// The new member is added with only its UID set and the member count
							// is raised by one. Check_UserInfo is then called on it with 0 and
							// null.
							Default_User_Data pUser = new Default_User_Data();
							pUser.m_lUID = pChat.m_apUser[0].m_lUID;
							m_pUser.m_pGuild.m_nMemberCnt ++;
							m_pUser.m_pGuild.User_Add(pUser);

							pUser.Check_UserInfo(0,null);

							// Grades above 1 re-request the alliance counters. RES_ALLIANCE_COUNT
							// is handled by ResponseMsg_Alliance_Count_Sync.
							if((int)m_pUser.m_pGuild.m_eGrade > 1) m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_COUNT, false);
						}break;
					case EGuildChatType.QUIT:
						{
							// The leaving member is removed only if found locally. The member
							// count is not changed in this case.
							Default_User_Data pUser = m_pUser.m_pGuild.Search_User(pChat.m_apUser[0].m_lUID);
							if( pUser != null ) m_pUser.m_pGuild.RemoveUser(pUser);
						}break;
					// If the kicked user (index 1) is this player, the guild state is reset and
					// any guild screen returns to the base screen. Otherwise that member is
					// removed if found, and the member info screen refreshes.
					case EGuildChatType.KICKOUT:
						{
							//강퇴되면 초기화.
							if( pChat.m_apUser[1].m_lUID == m_pUser.m_lUID )
							{
								m_pUser.m_pGuild.Init();
								//너 강퇴당했어.
								if( m_pInter.IS_GuildUI() ) m_pInter.State_Change(EInterState.Inter_BaseInter, false);
							}
							else
							{
								Default_User_Data pUser = m_pUser.m_pGuild.Search_User(pChat.m_apUser[1].m_lUID);
								if( pUser != null ) m_pUser.m_pGuild.RemoveUser(pUser);
								//누군가 강퇴당해서 팝업 리셋

								if( m_pInter.m_eState == EInterState.Inter_My_GuildMemberInfo ) m_pInter.Reset_UI();
							}


						}break;
					case EGuildChatType.PROMOTE:
					case EGuildChatType.DEMOTE:
						{
							Default_User_Data pUser = m_pUser.m_pGuild.Search_User(pChat.m_apUser[1].m_lUID);
							if( pUser != null )
							{
								// The new grade is carried in m_lPostUID and cast through int to
								// EGuildMemberGrade, for both promote and demote.
								pUser.m_eGrade = (EGuildMemberGrade)(int)pChat.m_lPostUID;
						
								if( pUser.m_lUID == m_pUser.m_lUID ) 
								{
									m_pUser.m_pGuild.m_eGrade = pUser.m_eGrade;
									// When the player's own grade changes, a grade above 1
									// re-requests the counters, while 1 or below resets them
									// locally with UtilClass.Initialize.
									if( (int)pUser.m_eGrade > 1 ) m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_COUNT, false);
									else UtilClass.Initialize(m_pUser.m_pGuild.m_anSyncCnt);

									if( m_pInter.IS_GuildUI() ) m_pInter.Reset_UI();
								}
							}
						}break;
					case EGuildChatType.CHANGE_LEADER:
					case EGuildChatType.CHANGE_LEADER_AUTO:
						{
							// The old leader (index 0) becomes MEMBER. The new leader (index 1)
							// becomes HEAD_MASTER, and if that is this player the counters are
							// re-requested without a grade check.
							Default_User_Data pUser = m_pUser.m_pGuild.Search_User(pChat.m_apUser[0].m_lUID);
							if( pUser != null ) pUser.m_eGrade = EGuildMemberGrade.MEMBER;

							pUser = m_pUser.m_pGuild.Search_User(pChat.m_apUser[1].m_lUID);
							if( pUser != null )
							{
								pUser.m_eGrade = EGuildMemberGrade.HEAD_MASTER;
								if( pUser.m_lUID == m_pUser.m_lUID )
								{
									m_pUser.m_pGuild.m_eGrade = pUser.m_eGrade;
									m_pNet.PushCmd(EProtocol.REQ_ALLIANCE_COUNT, false);

									if( m_pInter.IS_GuildUI() ) m_pInter.Reset_UI();
								}
							}
						}break;
					case EGuildChatType.BUILD:
						{
							// Reloads the guild building list. When loading finishes, the building
							// id carried in m_apUser[1].m_lUID is checked, and the three
							// WORLD_GUILD buildings trigger Calc_StudySkillValue. The callback
							// does not check nCode.
							m_pUser.m_pGuild.Load_BuildList(delegate(int nCode)
								{
									switch((EBuildName)(int)pChat.m_apUser[1].m_lUID)
									{
									case EBuildName.WORLD_GUILD_MAIN:
									case EBuildName.WORLD_GUILD_DOMESTIC:
									case EBuildName.WORLD_GUILD_WAR:
										m_pUser.Calc_StudySkillValue();
										break;
									}
								});
						}break;
					}
				}
				break;
			}
			// Runs for both channels and for unknown types, but only when the interface is up and
			// the chat screen is open.
			if( m_pMgr.IS_Inter() && m_pInter.m_eState == EInterState.Inter_Chatting ) m_pInter.Reset_UI();
		}
	}
	/// <summary>
	/// Reads three 32-bit counters, then masks them by the player's guild grade. For example, grade
	/// 3 keeps counter 0 and zeroes 1 and 2, grade 1 zeroes all three, and grade 4 or above keeps
	/// all three.
	/// </summary>
	public void ResponseMsg_Alliance_Count_Sync(DataParser pData)
	{
		m_pUser.m_pGuild.m_anSyncCnt[0]	= pData.ReadInt32();
		m_pUser.m_pGuild.m_anSyncCnt[1]	= pData.ReadInt32();
		m_pUser.m_pGuild.m_anSyncCnt[2]	= pData.ReadInt32();
		
		// Below grade 4, counters 1 and 2 are cleared.
		if((int)m_pUser.m_pGuild.m_eGrade<4)
		{
			m_pUser.m_pGuild.m_anSyncCnt[1] = 0;//가입신청
			m_pUser.m_pGuild.m_anSyncCnt[2] = 0;//동맹
		}

		// Below grade 2, counter 0 is also cleared, so all three end up zero.
		if((int)m_pUser.m_pGuild.m_eGrade<2)
		{
			m_pUser.m_pGuild.m_anSyncCnt[0] = 0;//전쟁
		}
	}
	
	/// <summary>
	/// Treats the message as the player joining a guild. It resets the guild state, takes the new
	/// guild index, clears guild chat, requests a full guild sync and saves the chat view position
	/// as Center. The screen update that follows runs only when the interface is up.
	/// </summary>
	public void ResponseMsg_Alliance_Member_Verify_Sync(DataParser pData)
	{
		m_pUser.m_pGuild.Init();
		m_pUser.m_pGuild.m_nIdx = pData.ReadInt32();
		
		m_pUser.m_listChat_Guild.Clear();
		
		m_pUser.m_pGuild.Sync_GuildData_All(true);

		// Stored as the enum's int value so later reads with GetInt can cast it back.
		PlayerPrefs.SetInt("ChatViewPos",(int)EChattingViewPos.Center);

		//화면 초기화 UI 종류.
		if( !m_pMgr.IS_Inter() )return;
		// Base and chat screens are refreshed in place. The join, create and detail screens return
		// to the base screen. Any other screen is left as it is.
		switch(m_pInter.m_eState)
		{
		case EInterState.Inter_BaseInter:
		case EInterState.Inter_Chatting: //채팅창에서 채팅 없음
			m_pInter.Reset_UI();
			break;
		case EInterState.Inter_JoinGuild: //장맹가입
		case EInterState.Inter_CreateGuild: //장맹 창설
		case EInterState.Inter_GuildDetailInfo: //장맹 가입에서 상세 본 것
			m_pInter.State_Change(EInterState.Inter_BaseInter, false);
			break;
		}

	}
	
	/// <summary>
	/// The user object reads the corps sync payload itself.
	/// </summary>
	public void ResponseMsg_Corps_Sync(DataParser pData)
	{
		m_pUser.Load_CorpsSync(pData);
	}
	
	/// <summary>
	/// Ignored outside the world map; the early return leaves the message unread. Layout: an
	/// optional corps, a type byte selecting one world object, an optional castle, and, from server
	/// version VER_10002_VALUE on, a flag requesting a full tile reload.
	/// </summary>
	public void ResponseMsg_Map_Sync_Info(DataParser pData)
	{
		// Because of this return, the WORLDMAP checks inside the switch below always pass.
		if( m_pMgr.m_eMainState != EMainState.WORLDMAP )
			return;
		
		bool bTExist = pData.ReadBoolean();
		if( bTExist )
		{
			WC_Corps pTCorp;
			pTCorp = new WC_Corps();
			pTCorp.Data_Load(pData);
			
			// The corps is copied into the player's own slot only for kind 0, this player's UID
			// and a position below 10. Every loaded corps is then added to the world objects.
			if(pTCorp.nKind == 0 && pTCorp.lUID == m_pUser.m_lUID && pTCorp.m_nPos<10)
			{
				m_pUser.m_apCorps[pTCorp.m_nPos].Copy_WCData(pTCorp);
			}

			m_pWCObj.Add_Corps(pTCorp, false);
		}

		// Each case reads its object from the stream, even the ones that are not stored, so the
		// fields after the switch stay aligned.
		switch(pData.ReadInt8())
		{
		case 0://WC_UserCastle 
			WC_UserCastle pTCastle;
			pTCastle = new WC_UserCastle();
			pTCastle.Data_Load(pData);
			if( m_pMgr.m_eMainState == EMainState.WORLDMAP )	m_pWCObj.Add_UserCastle(pTCastle);
			break;
		case 1://WC_GuildBuild
			WC_GuildBuild pTGuldBuild;
			pTGuldBuild = new WC_GuildBuild();
			pTGuldBuild.Data_Load(pData);
			if( m_pMgr.m_eMainState == EMainState.WORLDMAP )	m_pWCObj.Add_GuildBuild(pTGuldBuild);
			break;
		// Explore (type 2) and rebel (type 7) objects are read only to advance the stream and are
		// not stored.
		case 2://WC_Explore
			WC_Explore pTExplore;
			pTExplore = new WC_Explore();
			pTExplore.Data_Load(pData);
			break;
		// Types 3 and 4 both load a monster; they differ only in the boolean passed to Data_Load,
		// false for 3 and true for 4.
		case 3://WC_Monster
			WC_Monster pTMon;
			pTMon = new WC_Monster();
			pTMon.Data_Load(false,pData);
			if( m_pMgr.m_eMainState == EMainState.WORLDMAP )	m_pWCObj.Reset_Monster(pTMon);
		break;
		case 4://WC_Monster
			WC_Monster pTMon2;
			pTMon2 = new WC_Monster();
			pTMon2.Data_Load(true,pData);
			if( m_pMgr.m_eMainState == EMainState.WORLDMAP )	m_pWCObj.Reset_Monster(pTMon2);
			break;
		case 5://WC_Res
			WC_Res pTRes;
			pTRes = new WC_Res();
			pTRes.Data_Load(pData);
			if( m_pMgr.m_eMainState == EMainState.WORLDMAP )	m_pWCObj.Reset_Res(pTRes);
			break;
		case 6://WC_King
			WC_KingTower pTKing;
			pTKing = new WC_KingTower();
			pTKing.Data_Load(pData);
			if( m_pMgr.m_eMainState == EMainState.WORLDMAP )	m_pWCObj.Add_KingTower(pTKing);
			break;
		case 7://WC_Rebel
			Debug.Log("★★★  pRebel.Data_Load(pData)  ★★★★★★★★★★★★★★★★★★★★★★★");
			WC_Rebel pTRebel = new WC_Rebel();
			pTRebel.Data_Load(pData);
			break;
		}
		
		// The second optional castle is added without a map state check, which is already
		// guaranteed by the early return.
		bTExist = pData.ReadBoolean();
		if( bTExist )
		{
			WC_UserCastle pTCastle;
			pTCastle = new WC_UserCastle();
			pTCastle.Data_Load(pData);
			m_pWCObj.Add_UserCastle(pTCastle);
		}
		//문명전 점령지 추가 패키지 때문에 버전으로 제한한것임
		if (m_pNet.m_nServerVer >= (int)ENetServerVer.VER_10002_VALUE)
		{
			//월드맵 때문에 타일 로딩해야되는 데이터가 있는지 체크하여 풀로딩 한다.
			bTExist = pData.ReadBoolean();
			if( bTExist )
			{
				m_pWCObj.Check_LoadTile(true);
			}
		}
	}

	public void ResponseMsg_Alliance_War_Do_Sync( DataParser pData )
	{
		// Reads the war index, an action byte, a second byte and a user id entry, then applies the
		// action to the war with that index in the guild.
		int nIdx			= pData.ReadInt32();
		sbyte abyType		= pData.ReadInt8();
		// Read to keep the stream aligned; the value is not used below.
		sbyte abyDefEx		= pData.ReadInt8();
		
		Guild_WarData_UserID pID = new Guild_WarData_UserID();
		pID.Load_Data(pData, true);
		
		
		Guild_WarData pWar = m_pUser.m_pGuild.Search_WarData(nIdx);
		
		// For an unknown war, action 4 (removal) is ignored. Any other action loads the war from
		// the server instead of being applied, and on success refreshes the war screens and map
		// arrows. The method returns without the user data reload below.
		if( pWar == null ) 
		{
			//없는데 철회 할 필요 없고.
			if( abyType == 4 ) return;
			//구 데이터 로딩.
			m_pUser.m_pGuild.Load_War_Data( nIdx, delegate(int nCode)
			                               {
				//로딩 성공과 동시에 갱신.
				if( nCode == (int)ENetError.NONE )
				{
					
					//팝업이 누구인가에 따라 갱신하여 주는 것.
					if( m_pMgr.IS_Inter() )
					{
						if( m_pInter.m_eState == EInterState.Inter_Guild_War || 
						   m_pInter.m_eState == EInterState.Inter_Guild_War_DetatilInfo  )
						{
							m_pInter.Reset_UI();
						}
					}

					//월드맵의 경우 화살표 덧 칠.
					if( m_pWCObj != null ) m_pWCObj.Check_ArrowColor(nIdx);
					
					pWar = m_pUser.m_pGuild.Search_WarData(nIdx);
					if( pWar == null ) return;
				}
				else if( nCode == (int)ENetError.NODATA )
				{
					//이미 이전 편성중에 없어졌으면.
					return;
				}
				return;
			}
			);
			return;
		}
		
		// bOut is set only by action 4, before Destroy, when the war has more than one attacker
		// entry. It only decides whether center message 60 shows when the open detail view belongs
		// to this war.
		bool bOut = false;
		// Actions: 0 adds to m_listDefID, 1 adds to m_listAtkID, 2 and 3 remove from them, 4
		// destroys the war, 5 flags matching entries for reload, and 6 flags every entry and
		// refreshes an open detail view of this war.
		switch( abyType )
		{
		case 0:
			pWar.m_listDefID.Add(pID);
			break;
		case 1:
			pWar.m_listAtkID.Add(pID);
			break;
		case 2:
			pWar.Remove_DefUser(pID);
			break;
		case 3:
			pWar.Remove_AtkUser(pID);
			break;
		case 4:
			{
				//공격건이 2개 이상이다.
				if( pWar.m_listAtkID.Count> 1 )	bOut = true;
				
				// After Destroy, an open detail view of this war is closed and other screens
				// refresh. The return skips the user data reload.
				pWar.Destroy();
				if( m_pMgr.IS_Inter() )
				{
					
					switch(m_pInter.m_eState)
					{
					case EInterState.Inter_Guild_War_DetatilInfo:
						if(m_pInter.m_tfNowInter.GetComponent<Inter_Guild_War_DetatilInfo>().IS_Data(pWar.m_nIdx))
						{
							if( bOut ) m_pMsg.Set_CenterMsg( m_pStr.Get_CenterMsg(60) );
							m_pInter.CloseBtn();
						}
						break;
					default:
						m_pInter.Reset_UI();
						break;
					}
				}
				return;
			}
		case 5:
			//boss쩌는 유저가 전투를 했다.
			if( pID == null ) 
			{
				break;
			}
			
			// An entry matches only when both m_lUID and m_byValue equal those read from the
			// message.
			for( int i=pWar.m_listAtkID.Count-1; i>-1; --i )
			{
				if(	pWar.m_listAtkID[i].m_lUID == pID.m_lUID && 
					pWar.m_listAtkID[i].m_byValue == pID.m_byValue )
				{
					pWar.m_listAtkID[i].m_bReloadData = true;
				}
			}
			
			for( int i=pWar.m_listDefID.Count-1; i>-1; --i )
			{
				if(	pWar.m_listDefID[i].m_lUID == pID.m_lUID &&
					pWar.m_listDefID[i].m_byValue == pID.m_byValue )
				{
					pWar.m_listDefID[i].m_bReloadData = true;
				}
			}
			
			
			break;
		case 6:
			{
				if(pID == null ) 
				{
					return;
				}
				// Unlike action 5, action 6 flags every entry in both lists regardless of user.
				for( int i=pWar.m_listAtkID.Count-1; i>-1; --i )
				{
					pWar.m_listAtkID[i].m_bReloadData = true;
				}
				
				for( int i=pWar.m_listDefID.Count-1; i>-1; --i )
				{
					pWar.m_listDefID[i].m_bReloadData = true;
				}
				
				if( m_pInter.m_eState == EInterState.Inter_Guild_War_DetatilInfo )
				{
					Inter_Guild_War_DetatilInfo pTempDetail = m_pInter.m_tfNowInter.GetComponent<Inter_Guild_War_DetatilInfo>();
					
					Guild_WarData pTempData = pTempDetail.Get_Data();
					
					if( pTempData.m_nIdx == pWar.m_nIdx )
					{
						
						Debug.LogWarning("<-- pTempData.m_eMyState:" + pTempData.m_eMyState + " -->");
						// Reloads the detail view's data with -1 and redraws it with Set_UI once
						// the load callback fires.
						pTempData.Reset_Data(-1, delegate(int nCode)
						                     {
							pTempDetail.Set_UI();
						}
						);
					}
				}
			}
			break;
		}
		
		
		// Reached after actions 0 to 3, 5 and 6. The guild's war user data is reloaded, and the
		// war screens refresh on success.
		if(pID != null )
		{
			m_pUser.m_pGuild.Load_War_User_Data(delegate(int nCode)
			                                    {
				if( nCode == (int)ENetError.NONE )
				{
					if( m_pMgr.IS_Inter() )
					{
						if( m_pInter.m_eState == EInterState.Inter_Guild_War || 
						   m_pInter.m_eState == EInterState.Inter_Guild_War_DetatilInfo  )
						{
							m_pInter.Reset_UI();
						}
					}
				}
			}
			);
		}
	}
	public void ResponseMsg_Alliance_Technology_Sync( DataParser pData )
	{
		EStudyKind eType = (EStudyKind)pData.ReadInt8();
		int nIdx = pData.ReadInt8();
		
		// The row index is 4 minus the study kind. For example, kind 1 goes to row 3 and kind 4 to
		// row 0. The second byte picks the entry in that row, which reads the rest of its data.
		m_pUser.m_pGuild.m_apGuildStudy[4-(int)eType][nIdx].Load_Data(pData);
	}
	
	
	public void ResponseMsg_Alliance_Build_Sync( DataParser pData )
	{
		sbyte aSync = pData.ReadInt8();
		
		WC_GuildBuild pTGuld = new WC_GuildBuild();
		pTGuld.Load_GuildBuild(pData);
		
		// The name is looked up by nToolIdx before the building list changes, so a delete still
		// has a name to show.
		string strName = m_pTool.m_apBuild[pTGuld.nToolIdx].strName;
		
		if( aSync == (int)Sync_Type.Delete )
		{
			m_pUser.m_pGuild.Build_Destroy(pTGuld.nGID);
		}
		else
		{
			m_pUser.m_pGuild.Add_Build(pTGuld);
		}
		// The center message id is 38 plus the sync byte, formatted with the building name. For
		// example, a sync byte of 1 shows message 39 with the name in place of {0}.
		m_pMsg.Set_CenterMsg( new StringBuilder().AppendFormat( m_pStr.Get_CenterMsg( 38 + aSync ), strName ).ToString() );
		
	}
	
	public void ResponseMsg_Map_Gather_Cool(DataParser pData)
	{
		
	}

	public void ResponseMsg_CASTLE_SYNC_DEF_POS(DataParser pData)
	{
		m_pUser.m_pDef.LoadData(pData);
		
		// Read after the defense data, which has to consume exactly its own fields first, then two
		// 16-bit position values.
		m_pUser.m_nPosX = pData.ReadInt16();
		m_pUser.m_nPosY = pData.ReadInt16();
	}

	public void ResponseMsg_ALLIANCE_STATE_EVENT(DataParser pData)
	{
		EAllianceEventState eState = (EAllianceEventState)pData.ReadInt8();
		// The true argument is passed through to Change_EventState, unlike the false used by the
		// rebel sync handlers.
		m_pMgr.m_pAllianceEventInfo.Change_EventState(eState, true);
	}
	
	/// <summary>
	/// Uses the same loader as the info sync message, so both payloads share one layout.
	/// </summary>
	public void ResponseMsg_ATK_CASTLE_INFO(DataParser pData)
	{
		m_pMgr.m_pAtkCastleInfo.Load_AtkCastleInfo(pData);	
	}
	
	public void ResponseMsg_ATK_CASTLE_GRADE_INFO(DataParser pData)
	{
		int f_nSetCount = 0;
		f_nSetCount = pData.ReadInt8();
		
		// Each record overwrites the grade field, so after the loop it holds the last record.
		// The other record fields are read to keep the stream aligned. The end time is stored
		// per grade.
		for( int i = 0; i < f_nSetCount; ++i)
		{
			m_pUser.m_eAtkCastleUserGrade	= (EAtkCastleUserGrade)pData.ReadInt8();
			
			pData.ReadInt32();
			pData.ReadInt64();
			pData.ReadString(48);
			pData.ReadString(3);

			int f_etime						= pData.ReadInt32();

			// The end time is stored in the grade table at the index of the grade just read, so
			// every grade value sent has to be a valid index of m_apAtkCastleGrade.
			m_pTool.m_apAtkCastleGrade[(int)m_pUser.m_eAtkCastleUserGrade].m_pEtime.Set_Time(f_etime);
		}
	}
	
	public void ResponseMsg_ATK_CASTLE_INFO_SYNC(DataParser pData)
	{
		m_pMgr.m_pAtkCastleInfo.Load_AtkCastleInfo(pData);
	}
	
	public void ResponseMsg_ATK_CASTLE_POINT_SYNC(DataParser pData)
	{
		// Both lists are cleared first, so the message replaces them. Each is then filled from its
		// own 16-bit count of records, points before builds.
		m_pMgr.m_pAtkCastleInfo.apACPointList.Clear();
		m_pMgr.m_pAtkCastleInfo.apACBuildList.Clear();
		
		int f_nSetCount = 0;
		f_nSetCount = pData.ReadInt16();
		for( int i = 0; i < f_nSetCount; ++i)
		{
			AtkCastlePoint_Data f_data = new AtkCastlePoint_Data();
			f_data.Load_AtkCastlePoint(pData);
			
			m_pMgr.m_pAtkCastleInfo.apACPointList.Add( f_data );
		}
		
		f_nSetCount = pData.ReadInt16();
		
		for( int i = 0; i < f_nSetCount; ++i)
		{
			AtkCastlBuild_Data f_data = new AtkCastlBuild_Data();
			f_data.Load_AtkCastleBuild(pData);
			
			m_pMgr.m_pAtkCastleInfo.apACBuildList.Add( f_data );
			
		}
		
		m_pMgr.m_pAtkCastleInfo.Set_PointInit();	// 초기화
		m_pMgr.m_pAtkCastleInfo.Set_PointSync();	// UI 갱신(초기화 한 이후 UI 갱신을 해야함)
	}
	
	//일일 팝업.
	private void ResponseMsg_EVENT_POP_URL(DataParser pData)
	{
		// The popup data object reads the payload itself.
		m_pUser.m_pDay_PopUp.Load_Data(pData);
	}

	//황건 참가자 패킷.
	private void ResponseMsg_EVENT_HWANGREBEL_SYNC(DataParser pData)
	{
		// Reads a type byte and a guild index, then branches. 0 (own guild only) loads event info,
		// wave and end time and switches the state. 1 (own guild only) syncs flag state. 2 (any
		// guild) loads event info and reads a 32-bit result.
		int nType = 0;
		nType = pData.ReadInt8();
		
		int nGID = pData.ReadInt32();

		switch(nType)
		{
		case 0: //참가 입장 처리.
			// A message for another guild returns here without reading the rest of its fields.
			if( m_pUser.m_pGuild.m_nIdx != nGID ) return;
			
			m_pMgr.m_pAllianceEventInfo.Load_AllianceEventInfo(pData, false);
			// The wave byte and the 32-bit end time follow the event info in the stream and must
			// be read in this order.
			m_pMgr.m_pAllianceEventInfo.m_nHwangWave = pData.ReadInt8();
			int nEtime;
			nEtime = pData.ReadInt32();
			
			m_pMgr.m_pAllianceEventInfo.m_pSTime.Set_Time(nEtime);
			
			m_pMgr.m_pAllianceEventInfo.Change_EventState(EAllianceEventState.HWANG_REBEL,false);
			
			
			// An open rebel info popup is redrawn. Otherwise, on the world map, the rebel info is
			// loaded with a null callback.
			if(m_pMsg.m_pMsgData.m_eType == EMsgPopup.Msg_Rebel_Info && m_pMsg.IsActive())
			{
				m_pMsg.Set_Msg(EMsgPopup.Msg_Rebel_Info, 0);
			}
			else if(m_pMgr.m_eMainState == EMainState.WORLDMAP)
			{
				m_pMgr.m_pAllianceEventInfo.Load_HwangRebelInfo(null);
			}
			break;
		case 1: // 수비진 위치 변경
			if( m_pUser.m_pGuild.m_nIdx != nGID ) return;
			m_pMgr.m_pAllianceEventInfo.Sync_HwangFlagState(pData);
			
			//타일 새로로딩.
			if(m_pMgr.m_eMainState == EMainState.WORLDMAP)
				m_pWCObj.Check_LoadTile(true);
			break;
		case 2:	//종료입장 너랑 니 얼라이언스.
			// The boolean passed to the loader is true only for this player's own guild, but both
			// branches read the same event info before the result.
			if(m_pUser.m_pGuild.m_nIdx != nGID)
			{
				m_pMgr.m_pAllianceEventInfo.Load_AllianceEventInfo(pData, false);
			}
			else
			{
				m_pMgr.m_pAllianceEventInfo.Load_AllianceEventInfo(pData, true);
			}

			
			// The result is always read, but passed to End_Rebel only on the world map.
			int result = pData.ReadInt32();
			
			if(m_pMgr.m_eMainState == EMainState.WORLDMAP)
				m_pWCObj.End_Rebel(nGID,result);
			
			break;
		}
	}
	
	/// <summary>
	/// Same type-and-guild framing as the HWANGREBEL sync: 0 and 1 apply only to this player's
	/// guild, and 2 applies to any guild. Type 0 loads event info with true and then the corps
	/// count byte.
	/// </summary>
	private void ResponseMsg_EVENT_LORDREBEL_SYNC(DataParser pData)
	{
		int nType = 0;
		nType = pData.ReadInt8();
		
		int nGID = pData.ReadInt32();
		
		switch(nType)
		{
		case 0: //참가 입장 처리.
			if( m_pUser.m_pGuild.m_nIdx != nGID ) return;
			
			m_pMgr.m_pAllianceEventInfo.Load_AllianceEventInfo(pData, true);
			
			// 군단참가인원수
			m_pMgr.m_pAllianceEventInfo.m_pLordRebelStateData.nLordCorpsCount = pData.ReadInt8();
			
			break;
		case 1: // 군단장 이동
			if( m_pUser.m_pGuild.m_nIdx != nGID ) return;
			// The state object reads the move data itself.
			m_pMgr.m_pAllianceEventInfo.Sync_LordRebelState(pData);
			break;
		case 2:	//군단장 종료
			if(m_pUser.m_pGuild.m_nIdx != nGID)
			{
				m_pMgr.m_pAllianceEventInfo.Load_AllianceEventInfo(pData, false);
			}
			else
			{
				m_pMgr.m_pAllianceEventInfo.Load_AllianceEventInfo(pData, true);
			}
		
			// The 32-bit result is stored as m_nLordGuildIdx whichever guild the message was for.
			int result = pData.ReadInt32();
			m_pMgr.m_pAllianceEventInfo.m_nLordGuildIdx = result;
			
			break;
		}
	}

	#endregion SYNC ------------------------------
	#endregion RESPONSE --------------------------
}
