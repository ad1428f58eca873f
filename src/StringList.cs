using System.Text;
using System.Runtime.InteropServices;
using UnityEngine;

using System.Xml.Serialization;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class StringList : MgrClass {

	public static int Get_IconNo( string strLabel ) {
		switch( strLabel ) {
		case "</P>" :
			return 0;
		case "</F>" :
			return 1;
		case "</W>" :
			return 2;
		case "</S>" :
			return 3;
		case "</I>" :
			return 4;
		case "</C>" :
			return 6;
		case "</RC>" :
			return 5;
		case "</T>" :
			return 7;

		case "</POP>" : // 팝업 번외 분류 이미지
			return 24;
		case "</POW>" : // 팝업 확인/삭제
			return 17;

		case "</▽>" : // 팝업 Down
			return 20;
		case "</△>" : // 팝업 Up
			return -20;
		case "</↑>" : // 팝업 Up
			return 22;
		case "</↓>" : // 팝업 Down
			return 23;
		case "</AREA>" : // 팝업 알림
			return 25;
		case "</GGP>" : // 팝업 알림
			return 26;
		case "</GP>" : // 팝업 기여포인트
			return 27;
		case "</SIL>" : // 팝업 은
			return 49;
		case "</M>" : // 팝업 Mileage
			return 50;
		case "</CP>" : // 팝업 전력
			return 18;
		case "</AC>" : // 팝업 전장 포인트
			return 65;

		}
		return 0;
	}

	public string Get_OrderString( int nOrder ) {
		if( nOrder == 1 )
			return "</▽>";
		
		return "</△>";
	}

	public string Get_CenterMsg( int nIdx ) {
		return m_pTool.m_astrCenMsgList[nIdx];
	}

	public string Get_PopupMsg( int nIdx, object[] aobjValue = null ) {
		
		switch( nIdx ) {
		case 1 : // 유저 이름 입력, 부족
			return (string)aobjValue[0];
		case 2 : // 병법 미리보기
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0] ).ToString();
		case 3 : // 병법 학습
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0] ).ToString();
		case 6 : // 기병 이력
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0] ).ToString();

		case 9 : // 토지 개간
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], (int)aobjValue[1] ).ToString();
		case 10 : // 토지 소모
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], (int)aobjValue[1] ).ToString();
		case 11 : // 토지 포기
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], (int)aobjValue[1] ).ToString();
		case 12 : // 토지 점령
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], (int)aobjValue[1] ).ToString();
		case 13 : // 토지 합병
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], (int)aobjValue[1] ).ToString();

		case 18 : // CP
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], m_pUtil.CommaValue((int)aobjValue[0])).ToString();

		case 30 : // 양도
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], (int)aobjValue[1] ).ToString();

		case 32 : // 양도양 계산
			{
				int nIdx2 = ((int)aobjValue[0]) * 2;

				return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx],
					m_pTool.m_alEtcValue[33], m_pTool.m_alEtcValue[29+nIdx2], m_pTool.m_alEtcValue[30+nIdx2] ).ToString();
			}
		case 33 : // 길드 멤버 추방
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx],
				((Default_User_Data)aobjValue[0]).m_strName ).ToString();
		case 34 : // 길드원 직책
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0] ).ToString();

		case 35 : // 승진 건의시 최고 직책일 경우
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], Get_GuildGradeName( (EGuildMemberGrade)aobjValue[0] ) ).ToString();
		case 36 : // 건설 시의 소모 양
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], m_pUtil.CommaValue(m_pTool.m_alEtcValue[38]) ).ToString();

		case 38 : // 표출 : 신변경성 얻기
			return Get_InterMsg(401);

		case 39 : // 몬스터 공격시 식량 소비
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], m_pUtil.CommaValue(m_pTool.m_alEtcValue[39]) ).ToString();

		case 40 : // 길드 지원
			{
				int nIdx2 = (int)aobjValue[0];
				return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], m_pUtil.CommaValue(m_pUser.m_pGuild.m_alRes[nIdx2]), Get_InterMsg(nIdx2 + 1) ).ToString();
			}
		case 42 : // 상점 아이템 초기화
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], ((TShopData)aobjValue[0]).strName ).ToString();
		case 47 : // 월드 길드전 예약
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (long)aobjValue[0] ).ToString();
		case 52 : // 업적 보상 레벨업
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], m_pTool.m_apBuild[(int)aobjValue[0]].strName, (int)aobjValue[1], (int)aobjValue[2] ).ToString();
		case 53 : // 길드 건물 포인트 사용
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], m_pTool.m_apBuild[((WC_GuildBuild)aobjValue[0]).nToolIdx].strName ).ToString();
		case 54 : // 앱스토어 로그인
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], m_pApp.m_strProductName ).ToString();
		case 56 : // 로그인 보상 받기 이미지
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0] ).ToString();
		case 67 : // 특가 상품 구매
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (int)aobjValue[0] ).ToString();
		case 72 : // 재활성화
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], Get_Time(0,((Sync_Time)aobjValue[1]).Get_Time( true )) ).ToString();
		case 76 :
		case 77 : // 맞춤 상품
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (int)aobjValue[4], (int)aobjValue[5] ).ToString();
		
		case 80 : // 유저 신고 하기
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], (string)aobjValue[1] ).ToString();
		case 81 : // 유저 블럭 걸기
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0] ).ToString();
		
		case 85 : // 셧다운 제 
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx] ).ToString();
		case 86 : // 해외 셧다운
		case 87 : // 해외 셧다운
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0] ).ToString();
		case 88 : // PC-앱 이용시간 초기화
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0], (string)aobjValue[1] ).ToString();
		case 89 : // PC-앱 풀파티클 이펙트 설정 변경
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], (string)aobjValue[0] ).ToString();
		case 90 : // 해적 수호 신수 시간 초과
		case 91 : // 마계 수호 신수 시간 초과
		case 92 : // 원정 수호 신수 시간 초과
		case 93 :
			return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx] ).ToString();

		case 94 : // 몬스터 리젠 타임 표시
			if( ((Sync_Time)aobjValue[0]).Get_Time( true ) > 0 )
				return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], Get_Time(0, 0) ).ToString();
			else
				return new StringBuilder().AppendFormat( m_pTool.m_astrMsgPopList[nIdx], Get_Time(0, -((Sync_Time)aobjValue[0]).Get_Time( true ))).ToString();

		case 10000 : // 에러 메세지
			return (string)aobjValue[0];
		}
		
		return m_pTool.m_astrMsgPopList[nIdx];
	}

	public string Get_HelpMsg( EHelpInfo eInfo, object[] aobjValue ) {
		
		switch( eInfo ) {
		case EHelpInfo.READ_INFO_DATA : // 데이터 불러오기 정보
			return (string)aobjValue[1];
		case EHelpInfo.VIPSTATE_INFO : // 대업점령 효과 정보
			return Get_InterMsg(122);
		case EHelpInfo.WAR_CP_INFO : // 전력 도움말
			return Get_InterMsg(692);
		}
		
		return string.Empty;
	}

	public string Get_VipSkillName( int nIdx ) {
		switch( nIdx ) {
		case 0 : return Get_InterMsg(624); // VIP 하급 군량 생산
		case 1 : return Get_InterMsg(625); // VIP 하급 목재 생산
		case 2 : return Get_InterMsg(626); // VIP 하급 돌 생산
		case 3 : return Get_InterMsg(627); // VIP 하급 비철 생산
		case 4 : return Get_InterMsg(628); // VIP 회복력 보너스
		case 5 : return Get_InterMsg(629); // VIP 방랑군 생성 인원
		case 6 : return Get_InterMsg(630); // VIP 방랑군 인구
		case 7 : return Get_InterMsg(631); // VIP 이동력 보너스
		case 8 : return Get_InterMsg(632); // VIP 원정 인구
		case 9 : return Get_InterMsg(633); // VIP 건영 인구
		}
		return string.Empty;
	}

	public string Get_UserBuffName( int nIdx ) {
		return m_pTool.m_apBuffInfoString[nIdx].strName;
	}

	public string Get_UserBuffInfo( int nIdx ) {
		return m_pTool.m_apBuffInfoString[nIdx].strInfo;
	}

	// ////////////////////////////////// Get_InterMsg
	public string Get_InterMsg( int nIdx ) {
		return m_pTool.m_astrStringList[nIdx];
	}

	public string Get_BaseMenuTitle( int nPos ) {
		switch( nPos ) {
		case 0 : return Get_InterMsg(460);	// 정복
		case 1 : return Get_InterMsg(461);	// 은신
		case 2 : return Get_InterMsg(462);	// 어려움
		case 3 : return Get_InterMsg(88);	// 찾을 수 없음
		case 4 : return Get_InterMsg(463);	// 310
		case 5 : return Get_InterMsg(464);	// 경계
		}
		return string.Empty;
	}

	public string Get_MoreItemInfo( int nInfo ) {
		switch( nInfo ) {
		case 0 : return Get_InterMsg(465);	// 상품이 남아 있지 않습니다.
		}
		
		return string.Empty;
	}

	public string Get_RankName( int nIdx ) {
		switch( nIdx ) {
		case 0 : return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(27), Get_InterMsg(90) ).ToString();
		case 1 : return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(58), Get_InterMsg(90) ).ToString();
		case 2 : return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(38), Get_InterMsg(90) ).ToString();
		case 3 : return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(28), Get_InterMsg(90) ).ToString();
		case 4 : return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(89), Get_InterMsg(90) ).ToString();
		}
		return string.Empty;
	}

	#region 로열 캐슬
	public string Get_Build_LvInfo_Label( int nNo ) {
		
		switch( nNo ) {
		case 0 : return Get_InterMsg(466);	// LV
		case 1 : return Get_InterMsg(27);	// 기여포인트
		case 2 : return Get_InterMsg(104);	// 식량
		case 3 : return Get_InterMsg(105);	// 목재
		case 4 : return Get_InterMsg(467);	// 시간

		case 5 : case 6 : case 7 : case 8 :
			nNo -= 5;
			return Get_InterMsg(19+nNo);	// 장병

		case 9 : return Get_InterMsg(713);	// Lv

		case 10 : return Get_InterMsg(468);	// 건축 가능
		case 11 : return Get_InterMsg(469);	// 건축 불가
		case 12 : return Get_InterMsg(85);	// 최대시
		case 13 : return Get_InterMsg(84);	// 최대시 무제한

		case 14 : return new StringBuilder().AppendFormat( m_pStr.Get_InterMsg(106), m_pStr.Get_InterMsg(1) ).ToString();
		case 15 : return new StringBuilder().AppendFormat( m_pStr.Get_InterMsg(106), m_pStr.Get_InterMsg(2) ).ToString();
		case 16 : return new StringBuilder().AppendFormat( m_pStr.Get_InterMsg(106), m_pStr.Get_InterMsg(3) ).ToString();
		case 17 : return new StringBuilder().AppendFormat( m_pStr.Get_InterMsg(106), m_pStr.Get_InterMsg(4) ).ToString();
		
		case 18 : return Get_InterMsg(115);
		case 19 : return Get_InterMsg(116);
		case 20 : return Get_InterMsg(117);
		case 21 : return Get_InterMsg(124);
		case 22 : return Get_InterMsg(118);
		case 23 : return Get_InterMsg(470);

		case 24 : case 25 : case 26 : case 27 : // 정찰 장병 1
			return new StringBuilder().AppendFormat( "{0} {1}", m_pStr.Get_InterMsg(1+(nNo-24)), m_pStr.Get_InterMsg(121) ).ToString();

		case 28 : case 29 : case 30 : case 31 : // 정찰 장병 동수
			return new StringBuilder().AppendFormat( "{0} {1}", m_pStr.Get_InterMsg(1+(nNo-28)), m_pStr.Get_InterMsg(120) ).ToString();

		case 32 : return Get_InterMsg(85);		// 트레아 레벨업
		case 33 : return Get_InterMsg(123);		// 트레아 중복 보유시
		case 34 : return Get_InterMsg(107);		// 트레아 스탯
		case 35 : return Get_InterMsg(402);		// 길드 건물 포인트
		}
		return string.Empty;
	}
	#endregion

	#region 캐릭터
	public string Get_FriendshipGradeName( EFriendshipGrade eGrade ) {
		switch( eGrade ) {		
		case EFriendshipGrade.NORMAL 		: return Get_InterMsg(471);
		case EFriendshipGrade.FRIENDSHIP 	: return Get_InterMsg(472);
		case EFriendshipGrade.ENEMY 		: return Get_InterMsg(473);
		case EFriendshipGrade.ALLIANCE 		: return Get_InterMsg(474);
		case EFriendshipGrade.ALLIANCE_REQ 	: case EFriendshipGrade.ALLIANCE_RES : return Get_InterMsg(475);
		default : 			
			return Get_InterMsg(476);
		}		
	}
	#endregion

	public string Get_BagItemName( EItemKind eKind, int nIdx, int nSubValue = 0 ) {
		switch( eKind ) {
		case EItemKind.RESITEM :
			switch ( (EResItem)nIdx ) {
			case EResItem.FOOD 		: return Get_InterMsg(1);
			case EResItem.WOOD 		: return Get_InterMsg(2);
			case EResItem.STONE 	: return Get_InterMsg(3);
			case EResItem.IRON 		: return Get_InterMsg(4);
			case EResItem.REVERT_CASHPOINT : case EResItem.CASHPOINT : return Get_InterMsg(5);
			case EResItem.STAMINA 	: return Get_InterMsg(6);
			case EResItem.SILVER 	: return Get_InterMsg(347);
			case EResItem.GUILD_POINT : return Get_InterMsg(282);
			case EResItem.GIVE_POINT : return Get_InterMsg(281);
			}
			break;

		case EItemKind.EXPENDABILITYITEM :
			switch( (EExpendabilityItem)nIdx ) {
			case EExpendabilityItem.BLUE_BEAD : case EExpendabilityItem.RED_BEAD : case EExpendabilityItem.RAINBOW_BEAD : case EExpendabilityItem.TREA_ENCHANT :
				return new StringBuilder().Append(m_pStr.Get_InterMsg(12+nIdx)).ToString();

			// 도주 대장의 깃발, 복수의 대장의 깃발
			case EExpendabilityItem.EMPEROR_SWORD :
				return new StringBuilder().Append(m_pStr.Get_InterMsg(342)).ToString();

			// 본성 이동
			case EExpendabilityItem.BUILD_MOVE :
				return m_pTool.m_apShop[93].strName;	// 상점 표기명

			// 사용자 닉네임 변경
			case EExpendabilityItem.NICK_NAME_CHANGE :
				return m_pTool.m_apShop[160].strName;	// 상점 표기명

			// 유저 프로필 변경
			case EExpendabilityItem.PROFILE_CHANGE :
				return m_pTool.m_apShop[161].strName;	// 상점 표기명

			// 성 이전(미션)
			case EExpendabilityItem.MOVE_CASTLE_RANDOM :
				return m_pTool.m_apShop[157].strName;	// 상점 표기명

			// 대업점령 성 이동(임의의 성)
			case EExpendabilityItem.MOVE_CASTLE_AREA :
				return m_pTool.m_apShop[158].strName;	// 상점 표기명

			// 대업점령 성 이동
			case EExpendabilityItem.MOVE_CASTLE :
				return m_pTool.m_apShop[159].strName;	// 상점 표기명

			// 모든 원정 복귀
			case EExpendabilityItem.CORPS_RETURN :
				return m_pTool.m_apShop[162].strName;	// 상점 표기명

			// 모든 원정 3초 복귀
			case EExpendabilityItem.CORPS_RETURN_3SEC :
				return m_pTool.m_apShop[163].strName;	// 상점 표기명

			// 병법서
			case EExpendabilityItem.USER_STUDY_INIT :
				return m_pTool.m_apShop[173].strName;	// 상점 표기명

			// 집결 복귀
			case EExpendabilityItem.RALLY_RETURN :
				return m_pTool.m_apShop[208].strName;	// 상점 표기명

			// 월드 통로
			case EExpendabilityItem.WORLD_LINK :
				return m_pTool.m_apShop[215].strName;	// 상점 표기명

			// 경험치
			case EExpendabilityItem.USER_EXP :
				return new StringBuilder().Append(m_pStr.Get_InterMsg(346)).ToString();
			case EExpendabilityItem.VIP_POINT :
				return Get_InterMsg(420);

			case EExpendabilityItem.ADD_GEN : // 장수 기회권
				return m_pTool.m_apShop[187].strName;	// 상점 표기명

			case EExpendabilityItem.ADD_TREA : // 트레아 채집수 충전
				return Get_InterMsg(18);

			case EExpendabilityItem.ADD_CP : // 전력 채집수 충전
				return m_pTool.m_apShop[186].strName;	// 상점 표기명
			case EExpendabilityItem.ADD_WARCP : // 전장 포인트 충전
				return m_pTool.m_apShop[214].strName;	// 상점 표기명
			case EExpendabilityItem.LUCK_COUPON : // 럭키 추첨 기회권
				return m_pTool.m_apShop[250].strName;
			case EExpendabilityItem.LOTTERY_COUPON : // 럭키 추첨 무료 기회권
				return m_pTool.m_apShop[251].strName;
			case EExpendabilityItem.OLD_COUPON : // 럭키 추첨 누적 기회권
				return m_pTool.m_apShop[252].strName;
			case EExpendabilityItem.JACKPOT_ITEM : // 럭키 잭팟 구매 기회권
				return m_pTool.m_apShop[253].strName;
			case EExpendabilityItem.WHEEL_COUPON : // 럭키 잭팟권
				return m_pTool.m_apShop[254].strName;
			}
			break;

		case EItemKind.ARMY :
			// 일반 장병일 경우
			if( nSubValue == 0 ) {
				switch( (EArmyType)nIdx ) {
				case EArmyType.NEAR_ARMY :
					return Get_InterMsg(19);
				case EArmyType.CAVALRY :
					return Get_InterMsg(20);
				case EArmyType.ARCHER :
					return Get_InterMsg(21);
				case EArmyType.WIZARD :
					return Get_InterMsg(22);
				}
			} else {
				return m_pTool.m_apArmy[nIdx][nSubValue].strName;
			}
			break;
		case EItemKind.GENERAL :
			return m_pTool.m_apGen[nIdx].strName;
		case EItemKind.TREASURE :
			return m_pTool.m_apTr[nIdx].strName;

		case EItemKind.BUFF :
			return Get_UserBuffName( nIdx );

		case EItemKind.SHOP :
			return m_pTool.m_apShop[nIdx].strName; // SHOP
		}
		
		return string.Empty;
	}

	public string Get_BagItemInfo( EItemKind eKind, int nType ) {
		switch( eKind ) {
		case EItemKind.EXPENDABILITYITEM :
			switch( (EExpendabilityItem)nType ) {
			// 하양의 깃발
			case EExpendabilityItem.BLUE_BEAD :
				return Get_InterMsg(477);
		
			// 빨강의 깃발
			case EExpendabilityItem.RED_BEAD :
				return Get_InterMsg(478);
				
			// 미스릴의 깃발
			case EExpendabilityItem.RAINBOW_BEAD :
				return Get_InterMsg(479);

			// 도적고의 비보
			case EExpendabilityItem.TREA_ENCHANT :
				return Get_InterMsg(480);

			// 도주 대장의 깃발
			case EExpendabilityItem.EMPEROR_SWORD :
				return m_pTool.m_apShop[167].Get_Info();

			// 본성 이동
			case EExpendabilityItem.BUILD_MOVE :
				return m_pTool.m_apShop[93].Get_Info();
			
			// 유저 닉네임 변경
			case EExpendabilityItem.NICK_NAME_CHANGE :
				return m_pTool.m_apShop[160].Get_Info();
				
			// 유저 프로필 변경
			case EExpendabilityItem.PROFILE_CHANGE :
				return m_pTool.m_apShop[161].Get_Info();
				
			// 성 이전(랜덤)
			case EExpendabilityItem.MOVE_CASTLE_RANDOM :
				return m_pTool.m_apShop[157].Get_Info();
				
			// 대업점령 성 이전(지역)
			case EExpendabilityItem.MOVE_CASTLE_AREA :
				return m_pTool.m_apShop[158].Get_Info();
				
			// 대업점령 성 이전(장소)
			case EExpendabilityItem.MOVE_CASTLE :
				return m_pTool.m_apShop[159].Get_Info();

			// 모든 원정 복귀
			case EExpendabilityItem.CORPS_RETURN :
				return m_pTool.m_apShop[162].Get_Info();

			// 모든 원정 3초 복귀
			case EExpendabilityItem.CORPS_RETURN_3SEC :
				return m_pTool.m_apShop[163].Get_Info();

			// 병법서
			case EExpendabilityItem.USER_STUDY_INIT :
				return m_pTool.m_apShop[173].Get_Info();

			// 집결 복귀
			case EExpendabilityItem.RALLY_RETURN :
				return m_pTool.m_apShop[208].Get_Info();

			// 월드 통로
			case EExpendabilityItem.WORLD_LINK :
				return m_pTool.m_apShop[215].Get_Info();

			case EExpendabilityItem.LUCK_COUPON : // 럭키 추첨 기회권
				return m_pTool.m_apShop[250].Get_Info();
			case EExpendabilityItem.LOTTERY_COUPON : // 럭키 추첨 무료 기회권
				return m_pTool.m_apShop[251].Get_Info();
			case EExpendabilityItem.OLD_COUPON : // 럭키 추첨 누적 기회권
				return m_pTool.m_apShop[252].Get_Info();
			case EExpendabilityItem.JACKPOT_ITEM : // 럭키 잭팟 구매 기회권
				return m_pTool.m_apShop[253].Get_Info();
			case EExpendabilityItem.WHEEL_COUPON : // 럭키 잭팟권
				return m_pTool.m_apShop[254].Get_Info();
			}
			break;
		}

		// 나머지는 상점 정보 표시
		return m_pTool.m_apShop[nType].Get_Info();
	}

	public string Get_Corps_State_Info( ECorpsState eState ) {
		switch( eState ) {
		case ECorpsState.NONE 			: 			return Get_InterMsg(481); // 미배치
		case ECorpsState.DEF 			: 			return Get_InterMsg(482); // 정지 상태
		case ECorpsState.COLLECT_MOVE 	: 			return Get_InterMsg(483); // 채집 이동중
		case ECorpsState.COLLECT 		: 			return Get_InterMsg(484); // 채집 중
		case ECorpsState.COLLECT_RETURN 		: 	return Get_InterMsg(485); // 채집 복귀중
		case ECorpsState.ATK_MOVE 		: 			return Get_InterMsg(486); // 공격 이동중
		case ECorpsState.ATK_IDLE 		: 			return Get_InterMsg(487); // 공격 대기중
		case ECorpsState.ATK 			: 			return Get_InterMsg(488); // 공격중
		case ECorpsState.ATK_RETURN 	: 			return Get_InterMsg(489); // 공격 복귀중
		case ECorpsState.RALLY_MOVE 		: 		return Get_InterMsg(490); // 집결장에 이동중
		case ECorpsState.RALLY_PLAY 		: 		return Get_InterMsg(491); // 집결 중
		case ECorpsState.RALLY_RETURN 		: 		return Get_InterMsg(492); // 집결 복귀중
		case ECorpsState.SCOUT_MOVE 		: 		return Get_InterMsg(493); // 정찰 이동중
		case ECorpsState.SCOUT_RETURN 		: 		return Get_InterMsg(494); // 정찰 복귀중
		case ECorpsState.TRANSPORT_MOVE 	: 		return Get_InterMsg(495); // 방문 이동중
		case ECorpsState.TRANSPORT_RETURN 	: 		return Get_InterMsg(496); // 방문 복귀중
		case ECorpsState.CONGRUENCE_DEF_MOVE 	: 	return Get_InterMsg(497); // 주둔 이동중
		case ECorpsState.CONGRUENCE_DEF 		: 	return Get_InterMsg(498); // 주둔중
		case ECorpsState.CONGRUENCE_DEF_RETURN 	: 	return Get_InterMsg(499); // 주둔 복귀중
		case ECorpsState.WORLD_GUILD_SAVE_ARMY_MOVE : return Get_InterMsg(664); // 세력 아지트 주둔 보류 이동
		case ECorpsState.WORLD_GUILD_SAVE_ARMY 		: return Get_InterMsg(665); // 세력 아지트 주둔 보류 중
		case ECorpsState.WORLD_GUILD_SAVE_RETURN 	: return Get_InterMsg(666); // 세력 아지트 복귀 중
		}
		
		return string.Empty;			
	}

	public string Get_Corps_State_Btn_Label( ECorpsState eState ) {
		switch( eState ) {
		// 정지 상태
		case ECorpsState.DEF 			: 			return Get_InterMsg(500); // 복귀하기
		// 복귀 가능
		case ECorpsState.COLLECT 		: 
		case ECorpsState.SCOUT_MOVE 	: 
		case ECorpsState.SCOUT_RETURN 		:
		case ECorpsState.CONGRUENCE_DEF 		:
		case ECorpsState.WORLD_GUILD_SAVE_ARMY :	return Get_InterMsg(501); // 위치 확인하기

		// 원정대 위치 확인하기
		case ECorpsState.ATK_IDLE 		:
		case ECorpsState.ATK 			: 		
		case ECorpsState.RALLY_PLAY : case ECorpsState.RALLY_RETURN : // 집결 중
			return Get_InterMsg(502);
		}
		
		return Get_InterMsg(128);
	}

	public string Get_Corps_State_EndMsg( ECorpsState eState ) {
		switch( eState ) {
		case ECorpsState.DEF 			  : return Get_InterMsg(503); // 국지로 복귀완료 하였습니다.</S>
		case ECorpsState.COLLECT_MOVE 	  : return Get_InterMsg(504); // 재화를 채집 하러...</S>
		case ECorpsState.COLLECT_RETURN   : return Get_InterMsg(505); // 재화를 쌓아 놓고...</S>
		case ECorpsState.ATK_MOVE 		  : return Get_InterMsg(506); // 거점으로 이동하고...</S>
		case ECorpsState.ATK_RETURN 	  : return Get_InterMsg(507); // 출발지로 복귀합니다.</S>
		case ECorpsState.RALLY_MOVE 	  : return Get_InterMsg(508); // 집결지로 이동합니다.</S>
		case ECorpsState.RALLY_RETURN	  : return Get_InterMsg(509); // 원래 성으로 돌아갑니다.</S>
		case ECorpsState.SCOUT_MOVE 	  : return Get_InterMsg(510); // 자원을 채취하러 출발합니다.</S>
		case ECorpsState.SCOUT_RETURN	  : return Get_InterMsg(511); // 국지로 복귀합니다.</S>
		case ECorpsState.TRANSPORT_MOVE   : return Get_InterMsg(512); // 방문지로 이동합니다.</S>
		case ECorpsState.TRANSPORT_RETURN : return Get_InterMsg(513); // 원래 성으로 돌아갑니다.</S>
		case ECorpsState.CONGRUENCE_DEF_MOVE   : return Get_InterMsg(514); // 주둔지로 이동합니다.</S>
		case ECorpsState.CONGRUENCE_DEF_RETURN : return Get_InterMsg(515); // 원래 성으로 돌아갑니다.</S>
		}
		
		return string.Empty;
	}
	#region 길드
	public string Get_Guild_HelpInfo( Guild_Help pHelp ) {
		switch( pHelp.eState ) {
		case EHelpState.BUILD_UPGRADE : return new StringBuilder().AppendFormat( Get_InterMsg(516), m_pTool.m_apBuild[pHelp.nIdx].strName, pHelp.nLV ).ToString();
		case EHelpState.BUILD_REMOVE : return new StringBuilder().AppendFormat( Get_InterMsg(517), m_pTool.m_apBuild[pHelp.nIdx].strName, pHelp.nLV ).ToString();
		case EHelpState.BUILD_STUDY :
			{
				int nIdx0 = pHelp.nIdx/1000;
				int nIdx1 = pHelp.nIdx%1000;
				
				return new StringBuilder().AppendFormat( Get_InterMsg(518), m_pTool.m_apStudy[nIdx0].m_apData[nIdx1][pHelp.nLV].strName ).ToString();
			}
		case EHelpState.CURE : return Get_InterMsg(111);
		}
		return string.Empty;
	}
	
	public string Get_InputHideText( EInputTextMode eMode ) {
		switch( eMode ) {
		case EInputTextMode.SEARCH_USER : case EInputTextMode.SEARCH_GUILD : return Get_InterMsg(519);
		case EInputTextMode.BUY_GEN_NAME : return Get_InterMsg(520);
		case EInputTextMode.SELL_PRICE : return Get_InterMsg(521);
		case EInputTextMode.GUILD_NAME : return Get_InterMsg(522);
		case EInputTextMode.GUILD_TAG : return Get_InterMsg(523);
		case EInputTextMode.GUILD_NOTICE : return Get_InterMsg(524);
		case EInputTextMode.NAME_CHANGE : return Get_InterMsg(525);
		case EInputTextMode.WORLD_NAME_CHANGE : return Get_InterMsg(793); // 월드 닉네임 변경
		}
		return string.Empty;
	}
	
	public string Get_GuildGradeName( EGuildMemberGrade eGrade ) {
		switch( eGrade ) {
		case EGuildMemberGrade.MEMBER : 	return Get_InterMsg(526);
		case EGuildMemberGrade.ELDER : 		return Get_InterMsg(527);
		case EGuildMemberGrade.SUB_MASTER :	return Get_InterMsg(528);
		case EGuildMemberGrade.MASTER : 	return Get_InterMsg(529);
		case EGuildMemberGrade.HEAD_MASTER : return Get_InterMsg(530);
		}
		return string.Empty;
	}
	
	public string Get_TrFalgName( ETrFlag eFlag ) {
		switch( eFlag ) {
		case ETrFlag.WEAPON :		return Get_InterMsg(531);
		case ETrFlag.BOOK :			return Get_InterMsg(532);
		case ETrFlag.HORSE :		return Get_InterMsg(533);
		case ETrFlag.ETC :			return Get_InterMsg(534);
		}
		return string.Empty;		
	}
		
	public string Get_GuildBuildBtnName( int nPos ) {
		switch( nPos ) {
		case 0 :	return Get_InterMsg(535); // 목재 납품
		case 1 :	return Get_InterMsg(536); // 돌 납품
		case 2 :	return Get_InterMsg(537); // 비철 납품
		case 3 :	return Get_InterMsg(538); // 건설
		}
		return string.Empty;		
	}
	#endregion
	
	public string Get_Unit( int nUnit ) {
		switch( nUnit ) {
		case 1 : // 명
			return Get_InterMsg(539);
		case 2 : // 병
			return Get_InterMsg(540);
		case 3 : // 회
			return Get_InterMsg(541);
				
		case 4 :
			return "{0}%";
			
		case 5 : // /hour
			return "{0}/h";
			
		case 6 :
			return "{0}sec";
		
		default :
			return "{0}";
		}
	}

	public int GetUserValueUnitPos( EUserValue eValue ) {
		int nResult = 0;
		switch( eValue ) {
		case EUserValue.POWER_RANK :
			nResult = 1;
			break;
		
		case EUserValue.SIEGE_WIN :
		case EUserValue.SIEGE_LOSE :
		case EUserValue.DEF_SIEGE_WIN :
			nResult = 3;
			break;
		
		case EUserValue.ENEMY_USER_DAMAGE :
		case EUserValue.MY_USER_DAMAGE :
		case EUserValue.TOTAL_GENCNT :
		case EUserValue.STAR5_GENCNT :
		case EUserValue.STAR4_GENCNT :
		case EUserValue.STAR3_GENCNT :
			nResult = 2;
			break;	
		
		case EUserValue.MOVE_SPEED :
		case EUserValue.CALL_ARMY_SPEED :
		case EUserValue.WEIGHT_UP :
		
		case EUserValue.NEAR_ARMY_HP :
		case EUserValue.NEAR_ARMY_NEAR_ATK :
		case EUserValue.NEAR_ARMY_NEAR_DEF :
		case EUserValue.NEAR_ARMY_NEAR_CRI_PER :
		case EUserValue.NEAR_ARMY_NEAR_CRI :
		case EUserValue.NEAR_ARMY_FAR_DEF :
		case EUserValue.NEAR_ARMY_FAR_CRI_PER :
		case EUserValue.NEAR_ARMY_FAR_CRI :
		
		case EUserValue.CAVALRY_HP :
		case EUserValue.CAVALRY_NEAR_ATK :
		case EUserValue.CAVALRY_NEAR_DEF :
		case EUserValue.CAVALRY_NEAR_CRI_PER :
		case EUserValue.CAVALRY_NEAR_CRI :
		case EUserValue.CAVALRY_FAR_DEF :
		case EUserValue.CAVALRY_FAR_CRI_PER :
		case EUserValue.CAVALRY_FAR_CRI :
		
		case EUserValue.ARCHER_HP :
		case EUserValue.ARCHER_NEAR_ATK :
		case EUserValue.ARCHER_NEAR_DEF :
		case EUserValue.ARCHER_NEAR_CRI_PER :
		case EUserValue.ARCHER_NEAR_CRI :
		case EUserValue.ARCHER_FAR_ATK :
		case EUserValue.ARCHER_FAR_DEF :
		case EUserValue.ARCHER_FAR_CRI_PER :
		case EUserValue.ARCHER_FAR_CRI :
		
		case EUserValue.WIZARD_HP :
		case EUserValue.WIZARD_NEAR_ATK :
		case EUserValue.WIZARD_NEAR_DEF :
		case EUserValue.WIZARD_NEAR_CRI_PER :
		case EUserValue.WIZARD_NEAR_CRI :
		case EUserValue.WIZARD_FAR_ATK :
		case EUserValue.WIZARD_FAR_DEF :
		case EUserValue.WIZARD_FAR_CRI_PER :
		case EUserValue.WIZARD_FAR_CRI :
		
		case EUserValue.WORLD_PRODUCT_FOOD :
		case EUserValue.WORLD_PRODUCT_WOOD :
		case EUserValue.WORLD_PRODUCT_STONE :
		case EUserValue.WORLD_PRODUCT_IRON :
		
		case EUserValue.BUILD_SPEED :
		case EUserValue.STUDY_SPEED :
		case EUserValue.CURE_SPEED :
		case EUserValue.CORPS_MOVE_SPEED_MONSTER :
			nResult = 4;
			break;	
		
		case EUserValue.PRODUCT_FOOD :
		case EUserValue.PRODUCT_WOOD :
		case EUserValue.PRODUCT_STONE :
		case EUserValue.PRODUCT_IRON :
			nResult = 5;
			break;	
		
		case EUserValue.STAMINA_SPEED :
			nResult = 6;
			break;		
		}
		return nResult;		
	}
	
	public string Get_UserValueName( EUserValue eValue ) {
		switch( eValue ) {
		case EUserValue.POWER_RANK :
			return Get_RankName(0);
		
		case EUserValue.POWER :
			return Get_InterMsg(27);
		
		case EUserValue.ENEMY_USER_DAMAGE :
			return Get_InterMsg(58);
			
		case EUserValue.MY_USER_DAMAGE :
			return Get_InterMsg(59);
			
		case EUserValue.SIEGE_WIN :
			return Get_InterMsg(60);
			
		case EUserValue.SIEGE_LOSE :
			return Get_InterMsg(61);
			
		case EUserValue.DEF_SIEGE_WIN :
			return Get_InterMsg(62);
			
		case EUserValue.TOTAL_GENCNT :
			return Get_InterMsg(63);
			
		case EUserValue.STAR5_GENCNT :
			return new StringBuilder().AppendFormat( Get_InterMsg(64), 5 ).ToString();
			
		case EUserValue.STAR4_GENCNT :
			return new StringBuilder().AppendFormat( Get_InterMsg(64), 4 ).ToString();
			
		case EUserValue.STAR3_GENCNT :
			return new StringBuilder().AppendFormat( Get_InterMsg(64), 3 ).ToString();
			
		case EUserValue.WORLD_CORPS_CNT :
			return Get_InterMsg(65);
			
		case EUserValue.MOVE_SPEED :
			return Get_InterMsg(67);
		
		case EUserValue.CALL_ARMY_SPEED :
			return Get_InterMsg(68);
			
		case EUserValue.WEIGHT_UP :
			return Get_InterMsg(69);
		
		case EUserValue.NEAR_ARMY_CNT_MAX :
			return new StringBuilder().AppendFormat( Get_InterMsg(66), Get_InterMsg(19) ).ToString(); 

		case EUserValue.NEAR_ARMY_HP :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(70) ).ToString();
			
		case EUserValue.NEAR_ARMY_NEAR_ATK :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(71) ).ToString();
			
		case EUserValue.NEAR_ARMY_NEAR_DEF :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(72) ).ToString();
			
		case EUserValue.NEAR_ARMY_NEAR_CRI_PER :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(73) ).ToString();

		case EUserValue.NEAR_ARMY_NEAR_CRI :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(74) ).ToString();
		
		case EUserValue.NEAR_ARMY_FAR_ATK :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(75) ).ToString();
		
		case EUserValue.NEAR_ARMY_FAR_DEF :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(76) ).ToString();
			
		case EUserValue.NEAR_ARMY_FAR_CRI_PER :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(77) ).ToString();

		case EUserValue.NEAR_ARMY_FAR_CRI :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(19), Get_InterMsg(78) ).ToString();
		
		
		case EUserValue.CAVALRY_CNT_MAX :
			return new StringBuilder().AppendFormat( Get_InterMsg(66), Get_InterMsg(20) ).ToString(); 

		case EUserValue.CAVALRY_HP :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(70) ).ToString();
			
		case EUserValue.CAVALRY_NEAR_ATK :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(71) ).ToString();
			
		case EUserValue.CAVALRY_NEAR_DEF :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(72) ).ToString();
			
		case EUserValue.CAVALRY_NEAR_CRI_PER :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(73) ).ToString();

		case EUserValue.CAVALRY_NEAR_CRI :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(74) ).ToString();
		
		case EUserValue.CAVALRY_FAR_ATK :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(75) ).ToString();
		
		case EUserValue.CAVALRY_FAR_DEF :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(76) ).ToString();
			
		case EUserValue.CAVALRY_FAR_CRI_PER :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(77) ).ToString();

		case EUserValue.CAVALRY_FAR_CRI :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(20), Get_InterMsg(78) ).ToString();
		
		
		case EUserValue.ARCHER_CNT_MAX :
			return new StringBuilder().AppendFormat( Get_InterMsg(66), Get_InterMsg(21) ).ToString(); 

		case EUserValue.ARCHER_HP :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(70) ).ToString();
			
		case EUserValue.ARCHER_NEAR_ATK :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(71) ).ToString();
			
		case EUserValue.ARCHER_NEAR_DEF :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(72) ).ToString();
			
		case EUserValue.ARCHER_NEAR_CRI_PER :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(73) ).ToString();

		case EUserValue.ARCHER_NEAR_CRI :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(74) ).ToString();
		
		case EUserValue.ARCHER_FAR_ATK :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(75) ).ToString();
		
		case EUserValue.ARCHER_FAR_DEF :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(76) ).ToString();
			
		case EUserValue.ARCHER_FAR_CRI_PER :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(77) ).ToString();

		case EUserValue.ARCHER_FAR_CRI :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(21), Get_InterMsg(78) ).ToString();
		
		case EUserValue.WIZARD_CNT_MAX :
			return new StringBuilder().AppendFormat( Get_InterMsg(66), Get_InterMsg(22) ).ToString(); 

		case EUserValue.WIZARD_HP :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(70) ).ToString();
			
		case EUserValue.WIZARD_NEAR_ATK :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(71) ).ToString();
			
		case EUserValue.WIZARD_NEAR_DEF :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(72) ).ToString();
			
		case EUserValue.WIZARD_NEAR_CRI_PER :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(73) ).ToString();

		case EUserValue.WIZARD_NEAR_CRI :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(74) ).ToString();
		
		case EUserValue.WIZARD_FAR_ATK :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(75) ).ToString();
		
		case EUserValue.WIZARD_FAR_DEF :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(76) ).ToString();
			
		case EUserValue.WIZARD_FAR_CRI_PER :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(77) ).ToString();

		case EUserValue.WIZARD_FAR_CRI :
			return new StringBuilder().AppendFormat( "{0} {1}", Get_InterMsg(22), Get_InterMsg(78) ).ToString();
		
		
		case EUserValue.PRODUCT_FOOD :
			return new StringBuilder().AppendFormat( Get_InterMsg(79), Get_InterMsg(1) ).ToString();
		
		case EUserValue.PRODUCT_WOOD :
			return new StringBuilder().AppendFormat( Get_InterMsg(79), Get_InterMsg(2) ).ToString();
		
		case EUserValue.PRODUCT_STONE :
			return new StringBuilder().AppendFormat( Get_InterMsg(79), Get_InterMsg(3) ).ToString();
		
		case EUserValue.PRODUCT_IRON :
			return new StringBuilder().AppendFormat( Get_InterMsg(79), Get_InterMsg(4) ).ToString();
		
		
		
		case EUserValue.WORLD_PRODUCT_FOOD :
			return new StringBuilder().AppendFormat( Get_InterMsg(80), Get_InterMsg(1) ).ToString();
		
		case EUserValue.WORLD_PRODUCT_WOOD :
			return new StringBuilder().AppendFormat( Get_InterMsg(80), Get_InterMsg(2) ).ToString();
		
		case EUserValue.WORLD_PRODUCT_STONE :
			return new StringBuilder().AppendFormat( Get_InterMsg(80), Get_InterMsg(3) ).ToString();
		
		case EUserValue.WORLD_PRODUCT_IRON :
			return new StringBuilder().AppendFormat( Get_InterMsg(80), Get_InterMsg(4) ).ToString();
		
		
		
		case EUserValue.BUILD_SPEED :
			return Get_InterMsg(81);
		
		case EUserValue.STUDY_SPEED :
			return Get_InterMsg(82);
		
		case EUserValue.STAMINA_SPEED :
			return Get_InterMsg(83);
			
		case EUserValue.CURE_SPEED :
			return Get_InterMsg(84);
			
		case EUserValue.INJURE_CNT_MAX :
			return Get_InterMsg(85);
			
		case EUserValue.CORPS_MOVE_SPEED_MONSTER :
			return Get_InterMsg(86);
		}

		return string.Empty;		
	}
	
	public string Troop_StatName( int eTroopStat ) {
		switch( eTroopStat ) {
		case 0 : return Get_InterMsg(70); // HP
		case 1 : return Get_InterMsg(71); // 근접공격
		case 2 : return Get_InterMsg(72); // 근접방어
		case 3 : return Get_InterMsg(75); // 원거리공격
		case 4 : return Get_InterMsg(76); // 원거리방어
		case 5 : return Get_InterMsg(74); // 원거리_중단 치명타
		case 6 : return Get_InterMsg(73); // 근접_중단 치명타
		case 7 : return Get_InterMsg(78); // 원거리_대단 치명타
		case 8 : return Get_InterMsg(77); // 근접_대단 치명타
		}
		
		return string.Empty;
	}
	
	public string Troop_BuffName( int eBuff ) {
		switch( eBuff ) {
		case 0 : return Get_InterMsg(825); // 공세
		}
		return string.Empty;
	}
	
	public string Troop_DBuffName( int eDBuff ) {
		switch( eDBuff ) {
		case 0 : return Get_InterMsg(826); // 점멸
		case 1 : return Get_InterMsg(827); // 각성
		case 2 : return Get_InterMsg(828); // 이속변경
		case 3 : return Get_InterMsg(829); // 환각
		case 4 : return Get_InterMsg(830); // 중독
		case 5 : return Get_InterMsg(831); // 작열
		case 6 : return Get_InterMsg(832); // 고무군용(하소연의 디버프)
		}
		
		return string.Empty;
	}

	
	public string NearAtkTalk() {
		switch( m_pUtil.GetRandomM( 0, 2 ) ) {
		case 1 : return Get_InterMsg(542); // 납작하게 만들테다.
		case 2 : return Get_InterMsg(543); // 처참하게 죽여주지.
		}
		
		return Get_InterMsg(544); // 죽고 싶으면 덤벼라!
	}
	
	public string FarAtkTalk() {
		int nIdx = m_pUtil.GetRandomM( 0, 1 );
		if( nIdx == 1 )
			return Get_InterMsg(545); // 도망치지.. 못한다.
		
		return Get_InterMsg(546); // 너.. 화살맞을 준비는?
	}
	
	public string DBuffPosupTalk() {
		switch( m_pUtil.GetRandomM( 0, 3 ) ) {
		case 1 : return Get_InterMsg(547); // 현기증이 난다..
		case 2 : return Get_InterMsg(548); // 칼 부터 바꿔야 할건가 ㅠㅜ
		case 3 : return Get_InterMsg(549); // 방어력이 떨어졌다.
		}
		
		return Get_InterMsg(550); // 공격력이 떨어지는 느낌이야.
	}
	
	public string DBuffCancelTalk() {
		int nIdx = m_pUtil.GetRandomM( 0, 1 );
		if( nIdx == 1 )
			return Get_InterMsg(551); // 이제 정신이 좀 든다.
		
		return Get_InterMsg(552); // 집중하니 머릿속이 맑아졌다.
	}
	
	public string DBuffFireTalk() {
		switch( m_pUtil.GetRandomM( 0, 3 ) ) {
		case 1 : return Get_InterMsg(553); // 뼈 까지 타는 느낌이야.
		case 2 : return Get_InterMsg(554); // 흑흑. 몸에서 불이나!
		case 3 : return Get_InterMsg(555); // 화공에 당했어 도와줘 흑...
		}
		
		return Get_InterMsg(556); // 으악. 엉덩이가 타...
	}
	
	public string SevivalTargetTalk() {
		switch( m_pUtil.GetRandomM( 0, 3 ) ) {
		case 1 : return Get_InterMsg(557); // 구조요청이다! 이 자리를 사수해라!
		case 2 : return Get_InterMsg(558); // 아군의 구조요청을 받았다. 돌격하라!
		case 3 : return Get_InterMsg(559); // 아군들..아직 모두 살아 있는데?
		}
		
		return Get_InterMsg(560); // 전우의 도움 요청이다. 구하러 간다!
	}

	public string SevivalTalk() {
		switch( m_pUtil.GetRandomM( 0, 3 ) ) {
		case 1 : return Get_InterMsg(561); // 위기를 벗어났다...
		case 2 : return Get_InterMsg(562); // 다행이다!
		case 3 : return Get_InterMsg(563); // 아슬아슬하게 살아났다
		}
		
		return Get_InterMsg(564); // 나를 살리려고..
	}

	public string HolanEndTalk() {
		switch( m_pUtil.GetRandomM( 0, 2 ) ) {
		case 1 : return Get_InterMsg(565); // 휴~ 살았다!
		case 2 : return Get_InterMsg(566); // 다행이다!
		}
		
		return Get_InterMsg(567); // 서둘러 찾자!
	}

	public string FireEndTalk() {
		int nIdx = m_pUtil.GetRandomM( 0, 1 );
		if( nIdx == 1 )
			return Get_InterMsg(566); // 다행이다!
		
		return Get_InterMsg(568); // 다행이다. 이제 떠나자.
	}
	
	public string AceTalk() {
		if( m_pUtil.GetRandomM( 0, 1 ) == 1 )
			return Get_InterMsg(839); // 포상착수...
		
		return Get_InterMsg(840); // 교련시찰...
	}
	
	
	// ////////////////////////////////// Get_Time
	public string Get_Time( int nMode, long lTime = 0 ) {
		StringBuilder strBuilder = new StringBuilder( string.Empty );
		
		int nDay, nHour, nMin, nSec;
		
		nSec = (int)(lTime%60);
		lTime = lTime/60;
		
		nMin = (int)(lTime%60);
		lTime = lTime/60;

		nHour = (int)(lTime%24);
		lTime = lTime/24;
		
		nDay = (int)lTime;

		switch( nMode ) {
		case 0 :
			if( nDay > 0 )
				strBuilder.AppendFormat( "{0}D {1:d2}:{2:d2}:{3:d2}", nDay, nHour, nMin, nSec );
			else
				strBuilder.AppendFormat( "{0}:{1:d2}:{2:d2}", nHour, nMin, nSec );
		break;
		case 1 :
			if( nDay > 0 )
				strBuilder.AppendFormat( "{0}Day", nDay );
			else if( nHour > 0 )
				strBuilder.AppendFormat( "{0}Hour", nHour );
			else if( nMin > 0 )
				strBuilder.AppendFormat( "{0}Min", nMin );
			else
				strBuilder.AppendFormat( "{0}Sec", nSec );
		break;
		case 2 :
			if( nDay > 0 )
				strBuilder.AppendFormat( "{0}Day", nDay );
			else if( nHour > 0 )
				strBuilder.AppendFormat( "{0}:{1:d2}", nHour, nMin );
			else
				strBuilder.AppendFormat( "{0:d2}:{1:d2}", nMin, nSec );
		break;
		case 3 :
			if( nDay > 0 )
				strBuilder.AppendFormat( "{0}D {1:d2}:{2:d2}:{3:d2}", nDay, nHour, nMin, nSec );
			else if( nHour > 0 )
				strBuilder.AppendFormat( "{0}:{1:d2}:{2:d2}", nHour, nMin, nSec );
			else
				strBuilder.AppendFormat( "{0:d2}:{1:d2}", nMin, nSec );
		break;

		case 4: // 남은 신수 이용 시간
			if( nDay > 0 )
				strBuilder.AppendFormat( "{0}D {1:d2}:{2:d2}", nDay, nHour, nMin );
			else
				strBuilder.AppendFormat( "{0}:{1:d2}:{2:d2}", nHour, nMin, nSec );
		break;
		}
		return strBuilder.ToString();
	}

	public string Get_Time( Sync_Time pTime, int nMode = 0 ) {
		if( pTime == null )
			return string.Empty;
		
		StringBuilder strBuilder = new StringBuilder( string.Empty );
		
		int nDay, nHour, nMin, nSec;

		long lTime = pTime.Get_Time( true );

		nSec = (int)(lTime%60);
		lTime = lTime/60;
		
		nMin = (int)(lTime%60);
		lTime = lTime/60;

		nHour = (int)(lTime%24);
		lTime = lTime/24;
		
		nDay = (int)lTime;

		switch( nMode ) {
		case 0 :
			if( nDay > 0 ) {
				int nMonth, nYear;
				pTime.Get_Day( out nYear, out nMonth, out nDay, out nHour, out nMin, out nSec );
				strBuilder.AppendFormat( "{0}-{1} {2:d2}:{3:d2}:{4:d2}", nMonth, nDay, nHour, nMin, nSec );
			} else if( nHour > 0 ) {
				strBuilder.AppendFormat( "{0}시간", nHour );
			} else if( nMin > 0 ) {
				strBuilder.AppendFormat( "{0}분", nMin );
			} else {
				strBuilder.AppendFormat( "{0}초", nSec );
			}
		break;
		case 1 :
			if( nDay > 0 )
				strBuilder.AppendFormat( "{0}Day", nDay );
			else {
				if( nSec > 0 ) nMin++;
				if( nMin > 59 ) { nHour++; nMin = 0; }
				strBuilder.AppendFormat( "{0}:{1:d2}", nHour, nMin );
			}
		break;
		case 2 :
			{
				int nMonth, nYear;
				pTime.Get_Day( out nYear, out nMonth, out nDay, out nHour, out nMin, out nSec );
				strBuilder.AppendFormat( "{0}-{1} {2:d2}:{3:d2}:{4:d2}", nMonth, nDay, nHour, nMin, nSec );
			}
		break;
		case 3 :
			if( nDay > 0 )
				strBuilder.AppendFormat( "{0}Day", nDay );
			else if( nHour > 0 )
				strBuilder.AppendFormat( "{0}Hour", nHour );
			else if( nMin > 0 )
				strBuilder.AppendFormat( "{0}Min", nMin );
			else
				strBuilder.AppendFormat( "{0}Sec", nSec );
		break;
		}
		return strBuilder.ToString();
	}
	
	public string Get_GenSortLabel( ESortMode eMode ) {
		switch( eMode ) {
		case ESortMode.GRADE 	: return Get_InterMsg(569); // 등급
		case ESortMode.LEVEL 	: return Get_InterMsg(466); // 레벨
		case ESortMode.STRENGTH 	: return Get_InterMsg(23); // 무력
		case ESortMode.LEADERSHIP 	: return Get_InterMsg(24); // 통솔력
		case ESortMode.INTELLECT 	: return Get_InterMsg(25); // 지력
		case ESortMode.CP 		: return "CP"; // CP
		case ESortMode.WEIGHT 		: return Get_InterMsg(570); // 하중
		case ESortMode.MOVE_SPEED 	: return Get_InterMsg(571); // 이동속도
		}
		return string.Empty;
	}
	
	public string Get_Post_Guild_Title( Post_GuildMng pMng ) {
		switch( pMng.m_eKind ) {
		case EPostGuildMngKind.FLAG_CREATE : return Get_InterMsg(572); // [길드] 길드 기 발급
		case EPostGuildMngKind.FLAG_REMOVE : return Get_InterMsg(573); // [길드] 길드 기 해제
		case EPostGuildMngKind.RELATION : return pMng.m_alValue[1] == 1 ? 
				Get_InterMsg(574) : Get_InterMsg(575);
		case EPostGuildMngKind.RES_RECV : return Get_InterMsg(576); // [길드] 자원 납품 유도
		case EPostGuildMngKind.FIELD : return Get_InterMsg(577); // [길드] 길드 영지 설치 실양
		case EPostGuildMngKind.TAX : return Get_InterMsg(578); // [길드] 창고 세율 변경
		case EPostGuildMngKind.GIFT : return Get_InterMsg(579); // [길드] 길드 지원
		case EPostGuildMngKind.INVITE : return Get_InterMsg(580);// [길드] 지지 길드 초빙
		}
		return string.Empty;
	}
	
	public string Get_Post_Guild_Msg( EPostGuildMngKind eKind, int nMode1, int nMode2 ) {
		switch( eKind ) {
		case EPostGuildMngKind.FLAG_CREATE : return Get_InterMsg(581); // 세력기 설치 완료.</S></F> \n#1번 영토로 이동해 주세요!
		case EPostGuildMngKind.FLAG_REMOVE : return Get_InterMsg(582); // 세력기 철수 완료.</S></F>
		case EPostGuildMngKind.RELATION : 
			switch( (EFriendshipGrade)nMode1 ) {
			case EFriendshipGrade.FRIENDSHIP :
				if( nMode2 == 1 )
					return Get_InterMsg(583); // 세력과의 우호 관계가 체결 되었습니다. 세력십자가를 설치/운영중일 경우, 주권이 즉시 해제 됩니다.【B우★설치된 십자가는 반드시 철거해주세요.】
				else
					return Get_InterMsg(584); // 세력과의 우호 주권 철회 조약이 성황 리에 종료 하였습니다!
			case EFriendshipGrade.ENEMY :
				if( nMode2 == 1 )
					return Get_InterMsg(585); // 세력과의 적대주권이 체결 되었습니다. 세력십자가를 설치/운영중일 경우, 주권이 즉시 해제 됩니다. 【B우★설치된 십자가는 반드시 철거해주세요.】
				else
					return Get_InterMsg(586); // 세력과의 적대주권 철회 조약이 성황리에 종료 하였습니다!
			case EFriendshipGrade.ALLIANCE :
				if( nMode2 == 1 )
					return Get_InterMsg(587); // 동맹주권이 체결 되었습니다.
				else
					return Get_InterMsg(588); // 동맹주권 설정이 해제 되었습니다.
			}
		break;
		case EPostGuildMngKind.RES_RECV : return Get_InterMsg(589); // (성 리게 자원 조달)
		case EPostGuildMngKind.FIELD : return Get_InterMsg(590); // 길드 영지 설치 완료!\n30일간 유효합니다
		case EPostGuildMngKind.TAX : return Get_InterMsg(591); // 세율이 변경되었습니다
		case EPostGuildMngKind.GIFT : return Get_InterMsg(592); // 지원금입니다.
		case EPostGuildMngKind.INVITE : return Get_InterMsg(593); // (보내진 길드 명)
		case EPostGuildMngKind.HEAD_MASTER_CHANGE : return Get_InterMsg(683); // 【B우★임기만료전 대표직을 양도하게 될 경우 임기가 만료될때까지 다른 대표직으로 변경이 불가능 할 수 있습니다.】
		case EPostGuildMngKind.HEAD_MASTER_TO_MEMBER : return Get_InterMsg(684); // 【B우★'길드장/우선 호박광산 1000개'에게 드리는 편지입니다.이 편지는 다른 유저에게 공유 할 수 없으며, 차후 보상을 요청 하실 경우 증거자료는 필요하지 않습니다!】
		}
		return string.Empty;		
	}
	
	public string Get_Post_War_Title( EAtkPos ePos, EAtkPos eWinPos ) {
		switch( ePos ) {
		case EAtkPos.DEF :
			if( ePos == eWinPos )
				return Get_InterMsg(594); // 수성전 승리!
			
			return Get_InterMsg(595); // 수성전 패배!
		case EAtkPos.ATK :
			if( ePos == eWinPos )
				return Get_InterMsg(596); // 공성전 승리!

			return Get_InterMsg(597); // 공성전 패배!
		}
		return string.Empty;
	}
	
	// ////////////////////////////////// Get_Post_Build_Pos
	public string Get_Post_Build_Pos( EBuildName eBuild ) {
		switch( eBuild ) {
		case EBuildName.WORLD_PRODUCT_FOOD : case EBuildName.WORLD_PRODUCT_WOOD : case EBuildName.WORLD_PRODUCT_STONE : case EBuildName.WORLD_PRODUCT_IRON :
		case EBuildName.WORLD_BIG_PRODUCT_FOOD : case EBuildName.WORLD_BIG_PRODUCT_WOOD : case EBuildName.WORLD_BIG_PRODUCT_STONE : case EBuildName.WORLD_BIG_PRODUCT_IRON :
		case EBuildName.WORLD_PRODUCT_REVERT_CASHPOINT :
			return Get_InterMsg(598);
		}

		return m_pTool.m_apBuild[(int)eBuild].strName;
	}
		
	public string Get_Chat_All_String( Chat_Data pData ) {
		return pData.m_strMsg;
	}

	public string Get_Chat_Guild_String( EGuildChatType eType, string strMsg ) {
		switch( eType ) {
		case EGuildChatType.JOIN				:
			return Get_InterMsg(599); // $님이 #로 길정에 가입 하였습니다. [길의 신성한 전령]
		case EGuildChatType.QUIT				:
			return Get_InterMsg(600); // $님이 길드 탈퇴 했습니다. [혼미한 유랑]
		case EGuildChatType.KICKOUT			:
			return Get_InterMsg(601); // $님이 강퇴 당했습니다.[뎃세히 가라]
		case EGuildChatType.PROMOTE			:
			return Get_InterMsg(602); // $님이 #의 직위로 승급 하였습니다.[권력을 쥔 자]
		case EGuildChatType.DEMOTE			:
			return Get_InterMsg(603); // $님이 #의 직위로 강등 당하였습니다.[떨어진 자]
		case EGuildChatType.CHANGE_LEADER:
		case EGuildChatType.CHANGE_LEADER_AUTO:
			return Get_InterMsg(604); // $님이 길드장이 되었습니다.[우두머리]
		case EGuildChatType.BUILD			:
			return Get_InterMsg(605); // $성에 #로 로열캐슬 건설 동명되었습니다. [한자리를 차지한 자]
		case EGuildChatType.EXPLORE			:
			return Get_InterMsg(606); // $이/가 #영지 ##에 정착 하였습니다. [대업을 정복한 자]
		case EGuildChatType.ATK_VICTORY	:
			return Get_InterMsg(607); // 공성전 승자: $님의 길드 성 #로쿠르아 [용맹한 정의의 수호자]
		case EGuildChatType.ATK_LOSE		:
			return Get_InterMsg(608); // 공성전 패자: $님의 길드 성 #로쿠르아 [하찮은용사의 시체]
		case EGuildChatType.DEF_VICTORY	:
			return Get_InterMsg(609); // 수성전 승자: $님의 길드 성 #로쿠르아 [용맹한 정의의 수호자]
		case EGuildChatType.DEF_LOSE		:
			return Get_InterMsg(610); // 수성전 패자: $님의 길드 성 #로쿠르아 [하찮은용사의 시체]
		case EGuildChatType.SCOUT			:
			return Get_InterMsg(611); // $이/가 있던 곳 [현명한 지도자]
		}
		return strMsg;
	}

	public string WarLogString( int nIdx ) {
		switch( nIdx ) {
		case 0 :
			return Get_InterMsg(612); // 하후연이 도광을 공격하여 승리하였다!
		case 1 :
			return Get_InterMsg(613); // 장합이 룡문산의 광산을 점거하여 승리하였다!
		case 2 :
			return Get_InterMsg(614); // 허저가 룡문산의 성채를 공격하여 승리하였다!
		case 3 :
			return Get_InterMsg(615); // 허저가 도광을 공격하여 정벌에 실패하였다!
		case 6 :
			return Get_InterMsg(616); // 허저,허저.허저,허저, 허저가 안륙보에 주둔 하고 있던 장합,하후연,조인,만총,만총 의 연합군를 전멸하였다!
		case 7 :
			return Get_InterMsg(617); // 하후연,하후연,하후연,하후연,하후연이 건업을 공격 하여 갈등 상태로 바꾸었다.
		case 8 :
			return Get_InterMsg(618); // 하후연,하후연,하후연,하후연,하후연이 건업을 공격 하여 적대 상태로 바꾸었다.
		case 9 :
			return Get_InterMsg(619); // 허저,허저.허저,허저,허저 이 도광을 전멸시켰다!
		case 10 :
			return Get_InterMsg(620); // 하후연,하후연,하후연,하후연,하후연의 세력이 건업을 포기하였다!
		case 11 :
			return Get_InterMsg(621); // 구조작전
		case 12 :
			return Get_InterMsg(622); // 허저,허저.허저,허저, 허저가 원정지에 주둔 하고 있던 장합,하후연,조인,만총,만총의 연합군를 전멸시켰다!
		case 13 :
			return Get_InterMsg(623); // 장합,장합,하후연,조인 의 연합군이 도광을 공격하여 정벌에 실패하였다!
		}
		
		return string.Empty;
	}
	
	public static string strRegexEvent =
		"(\\[[0-9]{1,4})(:)([0-9]{1,4}\\])|([0-9]{1,4})(:)([0-9]{1,4})|((https?|ftp|gopher|telnet|file|notes|ms-help):((//)|(\\\\))+[\\w\\d:#@%/;$()~_?\\+-=\\\\.&]*)|(www.[a-z0-9\\/&#95;:@=.+?,##%&~-]*[^.|\'|\\# |!|\\(|?|,| |>|<|;|\\)])";
	
	public static string strRegexImg = "</F>|</W>|</S>|</I>|</C>|</RC>|</P>|</T>|</POP>|</POW>|</▽>|</△>|</↑>|</↓>|</AREA>|</GGP>|</GP>|</SIL>|</M>|</CP>|</AC>";
}
