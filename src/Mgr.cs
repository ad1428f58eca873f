/*
 * Gives each component one-step access to the game's shared managers: most properties return a
 * field of GameMgr.Instance, while m_pInter, m_pSnd and m_pNet go to their own class singletons
 * instead.
 */
using UnityEngine;

/// <summary>
/// Base of the game's components: a MonoBehaviour with the same manager accessors as MgrClass,
/// which is the base of the plain (non-component) classes. Every accessor reads through
/// GameMgr.Instance on each call.
/// </summary>
public class Mgr : MonoBehaviour
{
	#region mgr

	/// <summary>
	/// Nothing is cached here, so a manager replaced on GameMgr is seen at the next read, and a
	/// field still null reaches the caller as null.
	/// </summary>
	public GameMgr				m_pMgr	{ get { return GameMgr.Instance; } }
	
		public AppData			m_pApp	{ get { return m_pMgr.m_pAppData; } }
		public Tool_Data		m_pTool	{ get { return m_pMgr.m_pToolData; } }
			public Mula			m_pMula { get { return m_pMgr.m_pCalcMula; } }

		public UtilClass		m_pUtil	{ get { return m_pMgr.m_pUtilClass; } }

		public Public_Resources	m_pRes	{ get { return m_pMgr.m_pResources; } }
		public StringList		m_pStr	{ get { return m_pMgr.m_pString; } }
		public User_Data		m_pUser	{ get { return m_pMgr.m_pUserData; } }

			public Link_Facebook	m_pFB	{ get { return m_pMgr.m_pFacebook; } }
			public GoogleMgr    	m_pGPlus	{ get { return m_pMgr.m_pGoogle; } }
			public GameCenterMgr	m_pGCM	{ get { return m_pMgr.m_pGameCenter; } }
			public NaverMgr 		m_pNav	{ get { return m_pMgr.m_pNaver; } }
			public PurchaseHandler	m_pStore{ get { return m_pMgr.m_pPurchase; } }
					
		public MsgPopup			m_pMsg	{ get { return m_pMgr.m_pMsgPopup; } }
		public InterPopup		m_pInter	{ get { return InterPopup.Instance; } }
		
		public Sound			m_pSnd	{ get { return Sound.Instance; } }
		
		/// <summary>
		/// The first read of NetMng.Instance creates the network manager, runs its Init (settings,
		/// then TNet, TDown and NetProtocol) and keeps it across scene loads, so any component
		/// touching m_pNet can bring it up.
		/// </summary>
		public NetMng			m_pNet	{ get { return NetMng.Instance; } }
	
		public Quest_Action		m_pQAction	{ get { return m_pMgr.m_pQuestAction; } }

	#endregion mgr


	#region play

	public PlayMap			m_pPlay	{ get { return m_pMgr.m_pPlayMgr; } }

		#region wc

		public WorldMap_Object	m_pWCObj	{ get { return m_pMgr.m_pFieldMgr; } }

		public MiniMapMgr		m_pMMap	{ get { return m_pMgr.m_pMinimapMgr; } }
		public ServerMap		m_pSMap	{ get { return m_pMgr.m_pServerMapMgr; } }

		public War				m_pWar	{ get { return m_pMgr.m_pWarMgr; } }

		#endregion wc

	#endregion play
}
