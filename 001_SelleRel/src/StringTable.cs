using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class StringTable : MonoBehaviour
{
    /// <summary>
    /// Numeric ids for every text. Members without a value continue one past the one before, so
    /// adding or removing a member in the middle of a block shifts every id after it in that block.
    /// The binary file stores these numbers, so it has to be rebuilt after such a change. The XML
    /// uses member names.
    /// </summary>
    public enum StringId : int
    {
        /// <summary>
        /// Null is 0. ParseStringTags starts its walk here.
        /// </summary>
        Null = 0,
        /// <summary>
        /// Ids below 1000 are not grouped into a numbered block.
        /// </summary>
        Test1                                           = 1,

        // 1000 부터 공통적으로 사용되는 문자열 리스트
        Common_ProposePaidVer = 1000 // 게임 데이터를 입력해주시면 유료버전의 더 많은 정보와 다운로드 링크를 쉽게 확인 하실 수 있습니다.
        , Common_BackToTitle                                // 캐릭터 선택 화면으로가기
        , Common_QuitGame                                   // 게임 종료
        , Common_InPreparation                              // '준비중입니다.'
        , Common_NeedTstoreClient                           // 직렬화 코드를 확인하려면 Tstore 2.0 설치하기
        , Common_SelectSkill_Untrained                      // 트레이닝 되지 않은 스킬이 있습니다. 선택해주세요.
        , Common_Popup_EnableGameCenter                     // 게임센터 비활성화 경고 팝업 메세지
        , Common_PlayerRegisterSuccess                      // 플레이어 등록 성공
        , Common_PlayerRegister                             // 플레이어 등록
        , Common_QuitMatch                                  // 매치를 포기 하시겠습니까?
        , Common_GiftMessage								// 선물 보이네
        , Common_GameMoneyName								// 게임머니 이름
        , Common_GameCashName								// 게임캐쉬 이름
        , Common_GiftError									// 선물 못 사요~
        , Common_PurchaseCracked							// 탈옥~
        , Common_LeaveWarning								// 정말 게임 업뎃 안할거임?
        , Common_CantMakePayments							// 만약에 인앱결제 권한을 해제한 거라면, [결제 허용]을 누르면 바로 해결됩니다.
        , Common_ReadyContents								// 준비중인 컨텐츠입니다.

        // 1100 부터 게임센터 관련 리스트
        , GameCenter_NotAuthenticated = 1100 // 손\n디님 게임 센터가 꺼진 상태입니다.\n접속하시려면 게임 센터를 켜 주세요!
        , GameCenter_AuthenticatingNow                      // //게임센터에 인증하는 중입니다.
        , GameCenter_NotEnabled                             // 게임센터 활성화 실패 메세지 ///게임센터 활성화 실패!!!


        // 1200 부터 인게임 스테이터스 문구 리스트
        , Status_Health = 1200      // 건강
        , Status_Mental             // 강화
        , Status_Jab                // 잽 숙련도
        , Status_Hook               // 훅 숙련도
        , Status_Uppercut           // 어퍼컷 숙련도

        // 1300 부터 인게임 문구 리스트
        , InGame_WeavingSucces = 1300      // 위빙 성공
        , InGame_WeavingFail        // 위빙 실패

        , Exhibition_UnlockCondition_Desc = 2000//    "특별 Unlock 조건"
        , Exhibition_UnlockCondition_ItemDesc     // "통감치료 (n)/100"
        , Exhibition_LockedBoxer                  // "잠금 선수"
        , Exhibition_BoxerUnlocked                // "시합 모드에서 선수 Unlock!"
        , Exhibition_ClearAll                     // "통감치료 (n)/100"

        // World Series Mode
        , WorldSeries_AbandonWarning = 3000       //시합을 포기하면 모든 기록이 사라집니다. 포기하시겠습니까?
        , WorldSeries_LockedLeague                //입문<BR>리그
        , WorldSeries_LeagueUnlocked              //입문 리그가<BR>오픈됩니다.
        , WorldSeries_WinningPrize                // 우승상품(우승시 획득)
        , WorldSeries_PrizeDesc                   // 100,000코인과 써킷 업그레이드 벨트를 드립니다.
        , WorldSeries_StartNew                    //처음부터<BR>시작
        , WorldSeries_Continue                    //이어서
        , WorldSeries_CureFull = 3100             //부상이 전혀 없습니다.
        , WorldSeries_CureNoMoney                 //통감금액이 부족합니다.
        , WorldSeries_CureFee                     //치료비
        , WorldSeries_CureEffect                  //체력회복(100%)
        , WorldSeries_Cure_PopupTitle             //통감 치료 정보
        , WorldSeries_CureWarning                 //치료를 강행하면 몸 상태가 악화됩니다. 그래도 치료하시겠습니까?
        , WorldSeries_MissionDesc = 3200          //미션 보상
        , WorldSeries_MissionName_Perfect         //완벽한 승리
        , WorldSeries_MissionName_CounterFinishHook  //카운터 훅으로 마무리
        , WorldSeries_MissionName_CounterFinishUppercut //카운터 어퍼컷으로 마무리
        , WorldSeries_MissionName_NoDown          //다운없이 승리하라
        , WorldSeries_MissionName_NoGroggy        //그로기 없는 라운드
        , WorldSeries_MissionName_KORound1        //1라운드 KO승
        , WorldSeries_MissionName_NoJab           //잽 없이 승리
        , WorldSeries_MissionName_NoHook          //훅 없이 승리
        , WorldSeries_MissionName_NoUppercut      //어퍼컷 없이 승리
        , WorldSeries_MissionName_KORound2        //2라운드 KO승
        , WorldSeries_MissionName_KORound3        //3라운드 KO승
        , WorldSeries_LeagueNames = 3300          // 리그 명
        , WorldSeries_LeagueName_01               //랭글러 리그
        , WorldSeries_LeagueName_02               //스켈트론 리그

        // 업적
        , Achievement_Desc_Cure = 3303
        , Achievement_Name_Cure_01
        , Achievement_Name_Cure_02
        , Achievement_Name_Cure_03
        , Achievement_Name_Cure_04

        , Achievement_Desc_Hook
        , Achievement_Name_Hook_01
        , Achievement_Name_Hook_02
        , Achievement_Name_Hook_03
        , Achievement_Name_Hook_04
        , Achievement_Name_Hook_05

        , Achievement_Desc_Jab
        , Achievement_Name_Jab_01
        , Achievement_Name_Jab_02
        , Achievement_Name_Jab_03
        , Achievement_Name_Jab_04
        , Achievement_Name_Jab_05

        , Achievement_Desc_KoWin
        , Achievement_Name_KoWin_01
        , Achievement_Name_KoWin_02
        , Achievement_Name_KoWin_03
        , Achievement_Name_KoWin_04
        , Achievement_Name_KoWin_05

        , Achievement_Desc_GoldLeaguePlay
        , Achievement_Name_GoldLeaguePlay_01
        , Achievement_Name_GoldLeaguePlay_02
        , Achievement_Name_GoldLeaguePlay_03
        , Achievement_Name_GoldLeaguePlay_04

        , Achievement_Desc_GoldLeagueWin
        , Achievement_Name_GoldLeagueWin_01
        , Achievement_Name_GoldLeagueWin_02
        , Achievement_Name_GoldLeagueWin_03
        , Achievement_Name_GoldLeagueWin_04

        , Achievement_Desc_Lose
        , Achievement_Name_Lose_01
        , Achievement_Name_Lose_02
        , Achievement_Name_Lose_03
        , Achievement_Name_Lose_04

        , Achievement_Desc_NewBoxer
        , Achievement_Name_NewBoxer_01
        , Achievement_Name_NewBoxer_02

        , Achievement_Desc_PerfectWin
        , Achievement_Name_PerfectWin_01
        , Achievement_Name_PerfectWin_02
        , Achievement_Name_PerfectWin_03
        , Achievement_Name_PerfectWin_04
        , Achievement_Name_PerfectWin_05
        , Achievement_Name_PerfectWin_06

        , Achievement_Desc_Uppercut
        , Achievement_Name_Uppercut_01
        , Achievement_Name_Uppercut_02
        , Achievement_Name_Uppercut_03
        , Achievement_Name_Uppercut_04
        , Achievement_Name_Uppercut_05

        , Achievement_Name_GoldLeagueWin_05

        , Achievement_Desc_Samurai
        , Achievement_Name_Samurai

        , Achievement_Desc_MuayThaiFighter
        , Achievement_Name_MuayThaiFighter

        , Achievement_Desc_Captain
        , Achievement_Name_Captain

        , Achievement_Desc_Chuno
        , Achievement_Name_Chuno

        , Achievement_Desc_SilverLeaguePlay
        , Achievement_Name_SilverLeaguePlay_01
        , Achievement_Name_SilverLeaguePlay_02

        , Achievement_Desc_SilverLeagueWin
        , Achievement_Name_SilverLeagueWin_01
        , Achievement_Name_SilverLeagueWin_02

        , Achievement_Desc_GraveyardScore
        , Achievement_Name_GraveyardScore_01
        , Achievement_Name_GraveyardScore_02
        , Achievement_Name_GraveyardScore_03
        , Achievement_Name_GraveyardScore_04
        , Achievement_Name_GraveyardScore_05



        , Achievement_Desc_Defeat_Jones
        , Achievement_Name_Defeat_Jones
        , Achievement_Desc_Defeat_TTOO
        , Achievement_Name_Defeat_TTOO
        , Achievement_Desc_Defeat_Pierre
        , Achievement_Name_Defeat_Pierre
        , Achievement_Desc_Defeat_Acosta
        , Achievement_Name_Defeat_Acosta
        , Achievement_Desc_Defeat_MrBrooklyn
        , Achievement_Name_Defeat_MrBrooklyn
        , Achievement_Desc_Defeat_Raen
        , Achievement_Name_Defeat_Raen
        , Achievement_Desc_Defeat_Luis
        , Achievement_Name_Defeat_Luis
        , Achievement_Desc_Defeat_PoYuan
        , Achievement_Name_Defeat_PoYuan
        , Achievement_Desc_Defeat_Haye
        , Achievement_Name_Defeat_Haye
        , Achievement_Desc_Defeat_Marquez
        , Achievement_Name_Defeat_Marquez
        , Achievement_Desc_Defeat_Uchiyama
        , Achievement_Name_Defeat_Uchiyama
        , Achievement_Desc_Defeat_Phoenix
        , Achievement_Name_Defeat_Phoenix
        , Achievement_Desc_Defeat_JungGu
        , Achievement_Name_Defeat_JungGu
        , Achievement_Desc_Defeat_Tyson
        , Achievement_Name_Defeat_Tyson
        , Achievement_Desc_Defeat_Tiger
        , Achievement_Name_Defeat_Tiger
        , Achievement_Desc_Defeat_Alabama
        , Achievement_Name_Defeat_Alabama
        , Achievement_Desc_Defeat_Jack
        , Achievement_Name_Defeat_Jack
        , Achievement_Desc_Defeat_GhostPirate
        , Achievement_Name_Defeat_GhostPirate
        , Achievement_Desc_Defeat_Lee
        , Achievement_Name_Defeat_Lee
        , Achievement_Desc_Defeat_MuscleRotten
        , Achievement_Name_Defeat_MuscleRotten
        , Achievement_Desc_Defeat_Knight
        , Achievement_Name_Defeat_Knight
        , Achievement_Desc_Defeat_ROBO
        , Achievement_Name_Defeat_ROBO



        , Achievement_Desc_CompleteGrade_Jones
        , Achievement_Name_CompleteGrade_Jones
        , Achievement_Desc_CompleteGrade_TTOO
        , Achievement_Name_CompleteGrade_TTOO
        , Achievement_Desc_CompleteGrade_Pierre
        , Achievement_Name_CompleteGrade_Pierre
        , Achievement_Desc_CompleteGrade_Acosta
        , Achievement_Name_CompleteGrade_Acosta
        , Achievement_Desc_CompleteGrade_MrBrooklyn
        , Achievement_Name_CompleteGrade_MrBrooklyn
        , Achievement_Desc_CompleteGrade_Raen
        , Achievement_Name_CompleteGrade_Raen
        , Achievement_Desc_CompleteGrade_Luis
        , Achievement_Name_CompleteGrade_Luis
        , Achievement_Desc_CompleteGrade_PoYuan
        , Achievement_Name_CompleteGrade_PoYuan
        , Achievement_Desc_CompleteGrade_Haye
        , Achievement_Name_CompleteGrade_Haye
        , Achievement_Desc_CompleteGrade_Marquez
        , Achievement_Name_CompleteGrade_Marquez
        , Achievement_Desc_CompleteGrade_Uchiyama
        , Achievement_Name_CompleteGrade_Uchiyama
        , Achievement_Desc_CompleteGrade_Phoenix
        , Achievement_Name_CompleteGrade_Phoenix
        , Achievement_Desc_CompleteGrade_JungGu
        , Achievement_Name_CompleteGrade_JungGu
        , Achievement_Desc_CompleteGrade_Tyson
        , Achievement_Name_CompleteGrade_Tyson
        , Achievement_Desc_CompleteGrade_Tiger
        , Achievement_Name_CompleteGrade_Tiger
        , Achievement_Desc_CompleteGrade_Alabama
        , Achievement_Name_CompleteGrade_Alabama
        , Achievement_Desc_CompleteGrade_Jack
        , Achievement_Name_CompleteGrade_Jack
        , Achievement_Desc_CompleteGrade_GhostPirate
        , Achievement_Name_CompleteGrade_GhostPirate
        , Achievement_Desc_CompleteGrade_Lee
        , Achievement_Name_CompleteGrade_Lee
        , Achievement_Desc_CompleteGrade_MuscleRotten
        , Achievement_Name_CompleteGrade_MuscleRotten
        , Achievement_Desc_CompleteGrade_Knight
        , Achievement_Name_CompleteGrade_Knight
        , Achievement_Desc_CompleteGrade_ROBO
        , Achievement_Name_CompleteGrade_ROBO


        // 상점
        , Shop_Success = 4000           //구매 완료
        , Shop_AlreadyPurchased         //이미 구매했습니다.
        , Shop_NotEnoughMoney           //코인이 부족합니다.
        , Shop_NotEnoughMoney_FreeVer   //풀버전 데이터 필요
        , Shop_NotAvailableItem         //이 아이템은 판매하지 않습니다.

        , Shop_InAppPurchase_Waiting = 4100  //구매를 위해 연결 중입니다.
        , Shop_InAppPurchase_Success    //구매 성공
        , Shop_GetCoins                 //코인 충전
        , Shop_ItemLevelLmit            //%d 선수 레벨 (%d) 부터 구매 가능 합니다.
        , Shop_NotEnoughCash            //캐쉬가 부족합니다.
        , Shop_Skill_MaxLevel           //이미 업그레이드가 완료된 상태입니다.
        , Shop_Skill_StatusLimit

        // 코스튬 세트 아이템
        , Shop_DuplicatedSetItem    //이미 구매한 코스튬입니다. 세트 아이템의 일부를 착용 중 이라면 보유중인 세트 아이템이 초기화됩니다.
        , Shop_SetOnly              // 세트로만 주문가능한 코스튬입니다
        , Shop_SetOnly_POP_Desc     // %s 장착하기 위해서는\n세트로 구매해야합니다.
        , Shop_SetItem_Recommend    // 추천 세트
        , Shop_SetItem_JustPart_Popup   // 이 아이템은 세트의 일부입니다.\n아이템을 교체하면 세트 보너스를 잃게 됩니다.

        , Shop_InAppPurchase_Fail   //구매 실패. 구글 연결 확인 바람.

        , Shop_MaxLevelLimit
        , Training_LimitOver = 5000 //  횟수제한을 초과 하였습니다.
        , Training_TotalLimitOver
        , Training_NotAvailable // 훈련 불가능
        , POP_AttributeUpgrade_Title    // 어빌리티 업그레이드
        , POP_AttributeUpgrade_Succession   // 어빌리티를 전수하시겠습니까?
        , Training_Price_LimitOver//     가격 제한을 초과하였습니다.\n 업적으로 착용할 수 가 없습니다.

        , Skill_Require = 5100
        , Skill_RequireAll
        , Skill_Unlock_Title    // 스킬 해금
        , Item_Require = 5200   // 트레이닝 가능 레벨 : %d 레벨
        , Item_Popup_RunOut     // 부스터 없음
        , Item_BoostTypeName_COIN       // 코인 부스터
        , Item_BoostTypeName_XP         // 경험치 부스터

        , Register_Success = 6000       // 등록 성공
        , Register_NoName               //선수명이 없습니다.
        , Register_ConflictName         //다른 사용자의 보트맨 이름입니다.
        , Register_DeletePopup          // %s 을(를)\n정말 삭제하시겠습니까?
        , Register_DeleteSuccess        // %s 이(가)\n삭제되었습니다.
        , Register_LimitMaxCount        // 사용자는 최대 %d까지만\n이용할 수 있습니다.
        , Register_Confirm              // 게임 데이터를 입력하기 전인가요?\n확약을 입력하지 않은 회원님의 전 데이터는\n유실될 가능성이 있습니다.
        , Register_ConfirmForFree        //계속 하시겠습니까?

        // 온라인 공통
        , Online_Disconnected = 7000    // 서버 접속이 끊겼습니다.
        , Online_ServerConnectFail      // 서버에 접속 할 수 없습니다.
        , Online_WrongVersion           // 클라이언트 버젼이 다릅니다.
        , Online_InvalidFormatID        // ID는 영문과 숫자만을 사용해 주십시오.
        , Online_TooShortID             // ID는 최소 4자 이상이어야 합니다.
        , Online_TooLongID              // ID는 최대 10자 이하이어야 합니다.
        , Online_InternalError          // 서버 내부 에러.
        , Online_UnknownError           // 알 수 없는 에러

        , Online_Login = 7100           // 로그 인
        , Online_Login_PopupTitle       // 로그인 실패
        , Online_Login_NoID             // 아이디 또는 비밀번호를 잘못 입력하셨습니다.
        , Online_Login_InvalidIDPW      // 아이디 또는 비밀번호를 잘못 입력하셨습니다.
        , Online_Login_AlreadyLogin     // 이미 로그인 되어 있습니다.
        , Online_Login_Warning          // ID의 사용은 %02d01 오전 12시 01분 까지입니다.\n

        , Online_JoinFail_PopupTitle = 7200// 가입 실패
        , Online_Join_Waiting_PopupTitle// 가입중
        , Online_Join_Waiting           // 가입 중입니다.
        , Online_Join_AlreadyLogin      // 이미 로그인 되어 있습니다.
        , Online_Join_InternalError     // 서버 내부 오류입니다.
        , Online_Join_UnknownError      // 알 수 없는 오류입니다.
        , Online_Join_Waiting_NoReply   // 서버 응답 없음

        , Online_Gameplay_Waiting = 7300        //플레이어 접속을 기다리는 중.
        , Online_Gameplay_Disconnected          //서버 연결 상태가 좋지 않습니다.
        , Online_Gameplay_NoReply               //응답 없음
        , Online_Gameplay_Exit_NoResponse       //응답 없음
        , Online_Gameplay_Exit_Disconnected     //서버 연결 상태가 좋지 않습니다.

        , Online_AddRival_PopupTitle = 7400 // 라이벌 등록
        , Online_AddRival_Waiting           // 라이벌 등록중
        , Online_AddRival_Success           // 라이벌 등록 성공
        , Online_AddRival_MySelf            // 자신은 등록할 수 없습니다.
        , Online_AddRival_AlreadyAdded      // 이미 라이벌로 등록되어 있습니다.
        , Online_AddRival_UnknownID         // 존재하지 않는 사용자입니다.
        , Online_AddRival_MaxRivalLimit     // 라이벌 최대 인원은 15명입니다.
        , Online_AddRival_InternalError     // 서버 내부 오류입니다.

        , Online_MatchRequest = 7500    // 메세지<br>hook : 매치가 성사되었기 때문에 쿨다운 패널티가 발생하지 않습니다.
        , Online_MatchRequest_ApplyLeftTime// 상대가 수락헸습니다. 남은 시간 : 306초

        , Online_MatchReady_UserExit = 7600 // 상대가 나갔습니다.
        , Online_MatchReqdy_Disconnected    // 서버 연결 상태가 좋지 않습니다.

        , Online_QuickMatch_Waiting = 7700      // 접속 대기중
        , Online_QuickMatch_PopupTitle          // 매치 메이킹 실패
        , Online_QuickMatch_NoPlayer            // 접속 가능한 상대가 없습니다.

        , Online_DelRival_PopupTitle= 7800  // 라이벌 삭제
        , Online_DelRival_Waiting               // 라이벌 삭제 중
        , Online_DelRival_Success               // 라이벌 삭제 성공
        , Online_DelRival_UnknownID             // 존재하지 않는 사용자입니다.

        , Online_RivalMatch_PopupTitle = 7900   // 라이벌 매치
        , Online_RivalMatch_Waiting             // %s님의 응답을 기다리는 중...
        , Online_RivalMatch_Refused             // 라이벌 매치를 거절 당했습니다.
        , Online_RivalMatch_Playing             // %s님은 게임 중입니다.
        , Online_RivalMatch_Disconnected        // 서버 연결이 불안정 합니다.
        , Online_RivalMatch_Canceled            // 라이벌 매치를 거절 당했습니다.
        , Online_RivalMatch_NoReply             // 상대방의 응답이 없어서 대전 제안이 무산되었습니다.

        , Loading_GameTip001 = 9000 //Taun14 Element Based Beats Type
        , Loading_GameTip002        // Taunt22 Various Fights To Enjoy
        , Loading_GameTip003        //Taunt 16 Connect With Your Friends
        , Loading_GameTip004        //Taunt 17 Tap Tap Tap
        , Loading_GameTip005        //Taunt18 Get the Treasure
        , Loading_GameTip006        //Taunt19 Slide For Victory
        , Loading_GameTip007        // Taunt21 The Fury Of A Hammer Fist
        , Loading_GameTip008        //Taunt 22 Toe To Toe
        , Loading_Loading
        , Loading_Description = 9009          // 게임 팁 2 : 친구 사귀기
        , Loading_GameTip009
        , Loading_GameTip010

        // 메뉴문구
        , Menu_Main_Play = 10000    // 게임시작
        , Menu_Main_Shop            // 상점
        , Menu_Main_Stats           // 스텟
        , Menu_Main_Option          // 옵션
        , Menu_Main_Play_MatchUp    // 매치업
        , Menu_Main_Play_Career     // 스토리 \n 모드
        , Menu_Main_Play_Exhibition // 연습 \n 경기
        , Menu_Main_Play_BoxerRegistration  // 선수 등록
        , Menu_Main_Option_BGM      // BGM
        , Menu_Main_Option_Sound    // Sound
        , Menu_Main_Option_Vibration    // Vibration
        , Menu_Main_Option_Tutorial     // Tutorial
        , Menu_Main_NewBoxer_PickPhoto  // 사진을 찍어서 등록 하세요.
        , Menu_Main_NewBoxer_Preview    // 선수 코스튬 확인
        , Menu_Main_NewBoxer_Registration // 선수 등록
        , Menu_Main_NewBoxer_Description   // 입력 해주시 면 유료 버전 을 확인 하실 수 있습니다
        , Menu_Main_NewBoxer_Fee          // 재료비
        , Menu_Main_NewBoxer_Name        // 이름을 확인 하세요.
        , Menu_Main_NewBoxer_Analyzing   // 선수정보 분석중..
        , Menu_Main_NewBoxer_SignUp        // 선수 사인업  
        , Menu_Main_NewBoxer_FillID      // 게임 아이디를
        , Menu_Main_NewBoxer_AddRival        // 라이벌 추가
        , Menu_Main_NewBoxer_FillRivalID     // 상대 게임 아이디
        , Menu_Main_NewBoxer_Rotate      // 회전
        , Menu_Main_NewBoxer_Scale       // 크기
        , Menu_Main_TXT_Play             // Play 텍스트
        , Menu_Main_TXT_MainMenu         // Main Menu 텍스트
        , Menu_Main_TXT_NewBoxer         // New Boxer 텍스트

        //횬련하기 문구
        , Tuto_Tips_Description = 10028 //Tips 설명
        , Tuto_Tips_Tip01               // Tip 01
        , Tuto_Tips_Tip02               // Tip 02
        , Tuto_Tips_GoodLuck            //행운을 빕니다.
        , Tuto_Block                    // 공 격 방 어
        , Tuto_LeftHook
        , Tuto_LeftJab
        , Tuto_LeftUppercut
        , Tuto_LeftWeaving
        , Tuto_RightHook
        , Tuto_RightJab
        , Tuto_RightUppercut
        , Tuto_RightWeaving

        , PopUP_SelectCountry           //국적

        , Menu_Main_LeagueSelect        // 리그 선택
        , Menu_Main_TXT_Option          // Option 텍스트

        // Strategy List
        , InGame_SelectStrategy         // 선수의 전략을 선택해주세요.
        , InGame_MissionName            // 시합 중 달성할 수 있는 미션입니다.
        , Menu_Next                     // 계속하기
        , Menu_Training                 // 트레이닝
        , Menu_FindMatch                // 매치검색
        , Menu_RivalMatch               // 라이벌 매치
        , Menu_YourRivals               // 라이벌 관리
        , Menu_GetCoinsDes              // 게임중 코인이 부족하시다면 코인(또는 캐쉬)을 전송해 드립니다.
        , Menu_GetCoins_10000
        , Menu_GetCoins_31000
        , Menu_GetCoins_52000
        , Menu_FreeToFull               // 무료 버전에서는 이 기능을 사용할 수 없습니다.
        , Menu_Achievement              // 업적목록
        , Menu_AchievementRate          // 업적률 텍스트
        , Menu_AchievementListRate      // 업적 달성률 01%달성
        , Menu_AchievementListName      // 업적 명 Cure
        , Menu_AchievementButtonName    // 보상받기 버튼텍스트
        , Menu_PopUp_AchievementMission // 팝업 미션 텍스트
        , Menu_PopUp_AchievementMissionName    // 우승하라 업적명
        , Menu_PopUp_AchievementMissionReward  // 업적보상 텍스트
        , Menu_PopUp_AchievementMissionObject  // 보상 게임 머니 100,000 
        , Menu_PopUp_AchievementMissionObjectName  // Jab
        , Menu_PopUp_AchievementMissionRate    // 업적 달성률 00%달성
        , Menu_PopUp_AchievementComplete       // 보상획득 팝업 완료 테스트 
        , Menu_PopUp_AchievementCompleteMSG    // 보상확인 팝업 테스트 
        , Menu_AchievementListRateComplete       // 업적 달성률 01% 달성 ..?
        , Menu_AchievementListNameComplete
        , Menu_PopUp_AchievementMissionNameData
        , ReviewPopupAppName
        , ReviewPopupTitle
        , ReviewPopupMessage
        , ReviewPopupOkButton
        , ReviewPopupCancelButton
        , Menu_Title_TouchToStart       //총알 부족시 터치해서 시작하기 텍스트
        , Menu_Fight
        , Menu_Stats_TapToJoin
        , Menu_GetCoins_73000
        , Menu_GetCoco_3
        , Menu_GetCoco_7
        , Menu_GetCoco_11
        , Menu_GetCoco_15
        , Menu_Shop                     // 상점
        , Menu_Costume                  // 코스튬 상점
        , Menu_Skill                    // 기술 상점

        , Menu_POP_GetLeve_10           // 레벨 10
        , Menu_POP_GetLeve_20           // 레벨 20
        , Menu_POP_GetLeve_25           // 레벨 25
        , Menu_POP_GetLeve_30           // 레벨 30
        , Menu_POP_GetLeve_35           // 레벨 35
        , Menu_POP_GetLeve_40           // 레벨 40
        , Menu_POP_GetLeve_45           // 레벨 45
        , Menu_POP_GetLeve_50           // 레벨 50

        , Menu_POP_GetLevel_10_CocoValue// 10코코 지급
        , Menu_POP_GetLevel_20_CocoValue
        , Menu_POP_GetLevel_25_CocoValue
        , Menu_POP_GetLevel_30_CocoValue
        , Menu_POP_GetLevel_35_CocoValue
        , Menu_POP_GetLevel_40_CocoValue
        , Menu_POP_GetLevel_45_CocoValue
        , Menu_POP_GetLevel_50_CocoValue
        , Menu_Button_GameCenter            // 게임센터 버튼 텍스트
        , Menu_SpecialTraining_Title        // 특별/추가 트레이닝 팝업 타이틀
        , Menu_SpecialTraining_Des          // //특별 트레이닝을 받으려면 선수를 레벨%d 이상이어야 합니다.
        , Menu_SpecialTraining_Fee          // 트레이닝 비용
        , Menu_LevelUp_StatusPointDesc      // 선수를 레벨 %d로 레벨업하고 %d 스텟 포인트를 선물 받으세요.
        , Menu_Main_NewBoxer_ForFree        // 무료 버전에서 주의 할 사항.
        , Menu_Button_Preview               // 선수와 코스튬 확인
        , Menu_Button_Buy                   // 구매하기
        , Menu_Button_Upgrade               // 업그레이드
        , POP_GetCoins_Des                  //코인과 보트생성권을 원하는 만큼 보내드립니다.
        , Menu_POP_SkillSelect              // 새로운 노하우 선택
        , Menu_POP_SkillUpgrade             // 업그레이드 기능
        , Menu_Button_ViewFullVersion       // 풀버전 데이터 제품화면
        , Menu_POP_ViewFullVersion_Title    // Standard Club
        , Menu_POP_ViewFullVersion_Features// 모든 코스튬과 모든 스킬을 사용 할 수 없다\n업적 달성이 비공개 된다\n레벨 MAX 60\n시합 중 트레이닝 불가능
        , Menu_POP_MoreSkills               // 모든 기능을 경험해 볼 수 없습니다.
        , Menu_POP_UnlockedItems_Title      // 무료 버전의 제한 사항

        , Menu_POP_Button_GotoStore         //스토어로 이동하기 버튼 텍스트
        , Menu_ChooseSkill                  // 기술을 선택해야합니다.
        , Menu_Main_Play_Pub                // 펍 배팅 결과는 코인에 보내드립니다.
        , Menu_Button_StartZobiePub         // Start Zombie Pub
        , Menu_Button_Friend
        , Menu_Button_AllPlayer
        , Menu_Button_Back
        , Menu_Stats_Des_Attack            // 공격력 Des
        , Menu_Stats_Des_Mental
        , Menu_Stats_Des_Health              // 플레이어 건강 수치
        , Menu_Stats_LV
        , Menu_Stats_Points                 // 스텟 포인트 지급

        // 시합의 레벨 선택
        , Menu_BtnName_SilverLeague         // 네오 아마추어 리그
        , Menu_BtnName_GoldLeague           // 네오 프로 리그
        // Confirm
        , Menu_BtnName_Yes                  // Yes
        , Menu_BtnName_No                   // No

        , Menu_BtnName_OK
        , Menu_BtnName_Cancel

        // Happy Belt
        , Menu_BtnName_GetTraining

        // 스토리 모드
        , Menu_Main_Career_Desc             // 3급 선수로 시작하여 1급 선수가 되고 ㅤ인기있는 토너먼트에서 승리하여 ㅤ챔피언 공체를 차지하라.
        // 일반 연습 시합
        , Menu_Main_Play_Exhibition_Desc    // 연습 시합!ㅤ모든 연습 시합에서 승리하면 ㅤ비밀 컨텐츠를 공개 해 드립니다!
        , Menu_Main_Play_Exhibition_Desc_Complete // 비밀 컨텐츠를 공개 해 드립니다!

        , Menu_Main_Career_Desc_Final       // 챔피언
        , Menu_Main_Career_Desc_Award       // 당신은 챔피언 오브 더 힙합 각출을 받았습니다!
        , Menu_PopUp_AchievementMissionRewardCash   // 캐쉬 보상
        , Menu_ButtonText_Skip              // skip
        , InGame_RoundText                  //ROUND
        , Menu_PopUp_AchievementMissionRewardItem
        //게임 시작전 Ment
        , RingGirlTip_01 = 15000            // Taunt23 낚시 대회에서 이겨라 
        ,RingGirlTip_02
        ,RingGirlTip_03
        ,RingGirlTip_04
        ,RingGirlTip_05
        ,RingGirlTip_06
        ,RingGirlTip_07
        ,RingGirlTip_08
        ,RingGirlTip_09
        ,RingGirlTip_10

        //튜토리얼 툴팁
        ,Tuto_Rage = 15200              //Ragement Switch \n Ragement
        , Tuto_MegaPunch_Ready_Title    // Action Tip : Mega Punch
        , Tuto_MegaPunch_Ready_Desc     // Rage Gauge를 모두 사용하면\n변신하여 일정시간 동안 메가 펀치를 사용 할 수 있다!
        ,Tuto_MegaPunch_InGame          //Mega Punch

        , Menu_GetCoins_01 = 15500
        , Menu_GetCoins_02
        , Menu_GetCoins_03
        , Menu_GetCoins_04
        , Menu_GetCoins_05
        , Menu_GetCoins_06
        , Menu_GetCoins_07
        , Menu_GetCoins_08
        , Menu_GetCashCoins_01              // 구매 ProductID  "com.prd.club0010" //1000 코인
        , Menu_GetCashCoins_02              // 구매 ProductID  "com.prd.club0020" //1500 코인
        , Menu_GetCashCoins_03              // 구매 ProductID  "com.prd.club0030" //
        , Menu_GetCashCoins_04              // 구매 ProductID  "com.prd.club0040" // 7500 코인
        , Menu_GetCashCoins_05              // 구매 ProductID  "com.prd.club0050" //1000000 코인
        , Menu_GetCashCoins_06              // 구매 ProductID  "com.prd.club0060" // 9 캐쉬
        , Menu_GetCashCoins_07              // 구매 ProductID  "com.prd.club0070" //
        , Menu_GetCashCoins_08              // 구매 ProductID  "com.prd.club0080" // 12500 캐쉬

        , Menu_Title_BuyCoins = 15516       // Coins
        , Menu_Title_BuyCashCoins           // Cash
        , Menu_Price_01                     // "$ 0.99"
        , Menu_Price_02                     // "$ 1.99"
        , Menu_Price_03                     // "$ 5.99"
        , Menu_Price_04                     // "$ 9.99"
        , Menu_Price_05                     // "$ 49.99"
        , Menu_Price_06                     // "$0.99"
        , Menu_Price_07                     // "$1.99"
        , Menu_Price_08                     // "$9.99"


        ,Menu_Title_BuyBoosts               //Buy Boosts
        ,Menu_GetBoost_EXP_01               //Boost for Training in RedEyes Pub
        ,Menu_GetBoost_EXP_02
        ,Menu_GetBoost_EXP_03
        ,Menu_GetBoost_EXP_04
        ,Menu_GetBoost_Gold_01              // Boost for Earning Coins from Vampire Pub
        ,Menu_GetBoost_Gold_02
        ,Menu_GetBoost_Gold_03
        ,Menu_GetBoost_Gold_04
        ,Menu_GetBoost_EXP_Price_01         //com.prd.club.exp.price01 $0.99
        ,Menu_GetBoost_EXP_Price_02         //com.prd.club.exp.price02 $1.99
        ,Menu_GetBoost_EXP_Price_03         //com.prd.club.exp.price03 $9.99
        ,Menu_GetBoost_EXP_Price_04         //com.prd.club.exp.price04 $49.99
        ,Menu_GetBoost_Gold_Price_01
        ,Menu_GetBoost_Gold_Price_02
        ,Menu_GetBoost_Gold_Price_03
        ,Menu_GetBoost_Gold_Price_04
        ,Menu_EXP_DESC                      //  There are no available EXP Boost\nBuy a few available Boosts right now!
        ,Menu_EXP_MyBoostItem               // EXP Boost for RedEyes Pub Training
        ,Menu_Gold_DESC                     //There are no available Gold Boost\nBuy a few available Boosts right now!
        ,Menu_Goldcoin_MyBoostItem          // Gold Boost for Vampire Pub

        , IAP_Price_Dollar = 15547
        , IAP_Price_Won
        , IAP_Popup_Notify = 15549          // 인앱결제

        , StartupTip_Mode_Arcade = 16000
        , StartupTip_Mode_SilverLeague      // 이곳은 챔플레이어가 되기 위한 모드\n지명도가 올라간 플레이어가 선수경력을 쌓고 챔플레이어에 도전 할 수 있습니다.
        , StartupTip_Mode_GoldLeague        // 이곳은 챔플레이어가 도전 할 수 있는 곳\n챔플레이어 자격을 인정을 받은 플레이어만 도전할 수 있습니다.
        , StartupTip_Mode_Graveyard         // 이곳은 플레이어들이 자유롭게 대결하는 곳
        , StartupTip_Mode_CostumeStore      // 마음에 드는 의상을 구매하여 선수를 꾸미세요!
        , StartupTip_Mode_TrainingCenter    // 각각의 노하우를 업그레이드 할 수 있습니다.
        , StartupTip_Mode_ChallangerCreate  // 새로운 선수를 등록하세요!
        , StartupTip_Mode_SkillStore        // 파이터가 쓸 수 있는 노하우를 구매하여 나만의 선수를 만들어 보세요!

        // 아이템 이름 String Tag
        , Item_Pale_DisplayName = 20000
        , Item_NormalHead_DisplayName
        , Item_Bald_DisplayName
        , Item_None_DisplayName
        , Item_NaturalBeige_DisplayName
        , Item_TannedBrown_DisplayName
        , Item_CaribbeanTan_DisplayName
        , Item_MuaythaiGloves_DisplayName
        , Item_MuaythaiBody_DisplayName
        , Item_MuaythaiPants_DisplayName
        , Item_MuaythaiShoes_DisplayName
        , Item_SamuraiHelm_DisplayName
        , Item_SamuraiGloves_DisplayName
        , Item_SamuraiArmor_DisplayName
        , Item_SamuraiPants_DisplayName
        , Item_SamuraiBoots_DisplayName
        , Item_Eyepatch_DisplayName
        , Item_ChunoSatgat_DisplayName
        , Item_ChounoShirts_DisplayName
        , Item_ChounoPants_DisplayName
        , Item_ChunoGloves_DisplayName
        , Item_ChunoShoes_DisplayName
        , Item_HoneyGlow_DisplayName
        , Item_WarmBrown_DisplayName
        , Item_Cocoa_DisplayName
        , Item_Chocolate_DisplayName
        , Item_Coffee_DisplayName
        , Item_BluePants_DisplayName
        , Item_RedPants_DisplayName
        , Item_WhitePants_DisplayName

        , Item_Body_DisplayName
        , Item_BodyScarX_DisplayName
        , Item_TraingSleeveless_DisplayName
        , Item_ShaggyChest_DisplayName
        , Item_RedShoes_DisplayName
        , Item_BlueShoes_DisplayName
        , Item_GreyShoes_DisplayName


        , Item_MohicanStyle_DisplayName
        , Item_PhoenixStyle_DisplayName
        , Item_ReggaeStyle_DisplayName
        , Item_ShortMStyle_DisplayName

        , Item_FriendlyMuttonChops_DisplayName
        , Item_VanDyke_DisplayName
        , Item_Klingon_DisplayName
        , Item_ShortBoxed_DisplayName
        , Item_SoulPatch_DisplayName
        , Item_FuManchu_DisplayName
        , Item_Handlebar_DisplayName
        , Item_Anchor_DisplayName
        , Item_MuttonChops_DisplayName


        , Item_Sunglasses_DisplayName
        , Item_SilverBelt_DisplayName
        , Item_GoldBelt_DisplayName
        , Item_WinnerFlower_DisplayName
        , Item_Towel_DisplayName
        , Item_AngryFace_DisplayName
        , Item_RageFace_DisplayName

        ,Item_BlueGloves_DisplayName
        , Item_MeanFace_DisplayName
        , Item_RedGlove_DisplayName
        , Item_BlackGlove_DisplayName
        , Item_BlackStarGloves_DisplayName
        , Item_FlippedUpStyle_DisplayName
        , Item_SpikyStyle_DisplayName
        , Item_LongStyle_DisplayName
        , Item_AfroStyle_DisplayName
        , Item_NuclearGloves_DisplayName
        , Item_PirateGloves_DisplayName
        , Item_RocketGloves_DisplayName

        , Item_CaptainShirts_DisplayName
        , Item_CaptainPants_DisplayName
        , Item_CaptainHook_DisplayName
        , Item_CaptainLegs_DisplayName
        , Item_CaptainHat_DisplayName
        , Item_TrainingAJab_DisplayName
        , Item_TrainingAHook_DisplayName
        , Item_TrainingAUppercut_DisplayName
        , Item_TrainingAMental_DisplayName
        , Item_TrainingAHealth_DisplayName
        , Item_BlackShoes_DisplayName
        , Item_BlackPants_DisplayName
        , Item_FullLips_DisplayName
        , Item_PockerFace_DisplayName
        , Item_AngryII_DisplayName
        , Item_Hulk_DisplayName
        , Item_ShortStyle_DisplayName
        , Item_DarkChocorate_DisplayName
        , Item_AngryFullLips_DisplayName
        , Item_CornrowsStyle_DisplayName


        , Item_NaturalWhite_DisplayName
        , Item_MohicanGold_DisplayName
        , Item_MohicanRed_DisplayName
        , Item_PhoenixBrown_DisplayName
        , Item_PhoenixBlack_DisplayName
        , Item_ReggaeBlonde_DisplayName
        , Item_ReggaePink_DisplayName
        , Item_FriendlyMuttonChopsBlonde_DisplayName
        , Item_FriendlyMuttonChopsRed_DisplayName
        , Item_VanDykeBlonde_DisplayName
        , Item_VanDykeBlack_DisplayName
        , Item_KlingonBlonde_DisplayName
        , Item_KlingonSilver_DisplayName
        , Item_ShortBoxedBlonde_DisplayName
        , Item_ShortBoxedPink_DisplayName
        , Item_SoulPatchBlonde_DisplayName
        , Item_SoulPatchRed_DisplayName
        , Item_FuManchuBlonde_DisplayName
        , Item_FuManchuSilver_DisplayName
        , Item_HandleBarBlonde_DisplayName
        , Item_HandleBarBlack_DisplayName
        , Item_AnchorBlonde_DisplayName
        , Item_AnchorRed_DisplayName
        , Item_MuttonChopsBlonde_DisplayName
        , Item_MuttonChopsBlack_DisplayName
        , Item_ShortMBlonde_DisplayName
        , Item_ShortMSilver_DisplayName
        , Item_CornrowsBlonde_DisplayName
        , Item_CornrowsRed_DisplayName
        , Item_FlippedUpBlonde_DisplayName
        , Item_FlippedUpRed_DisplayName
        , Item_SpikyWalnut_DisplayName
        , Item_SpikyBlue_DisplayName
        , Item_LongBlonde_DisplayName
        , Item_LongBrown_DisplayName
        , Item_ShortBrown_DisplayName
        , Item_ShortGrey_DisplayName
        , Item_RoboHead_DisplayName
        , Item_RoboBody_DisplayName
        , Item_RoboLegs_DisplayName
        , Item_RoboGloves_DisplayName
        , Item_RoboFoots_DisplayName
        , Item_FootballHelmet_DisplayName
        , Item_FootballShoulderPad_DisplayName
        , Item_FootballPants_DisplayName
        , Item_FootballGloves_DisplayName
        , Item_FootballShoes_DisplayName


        , Item_KnightHelm_DisplayName
        , Item_KnightArmor_DisplayName
        , Item_KnightPants_DisplayName
        , Item_KnightGloves_DisplayName
        , Item_KnightShoes_DisplayName

        , Item_Skill_BodyBlow_Name 
        , Item_Skill_BodyBlow_Des
        , Item_Skill_BodyBlow_UpDes
        , Item_Skill_Straight_Name
        , Item_Skill_Straight_Des
        , Item_Skill_Straight_UpDes
        , Item_Skill_DragonUppercut_Name
        , Item_Skill_DragonUppercut_Des
        , Item_Skill_DragonUppercut_UpDes
        , Item_Skill_RollingBodyBlow_Name
        , Item_Skill_RollingBodyBlow_Des
        , Item_Skill_RollingBodyBlow_UpDes
        , Item_Skill_Feinting_Name
        , Item_Skill_Feinting_Des
        , Item_Skill_FastBlocking_Name
        , Item_Skill_FastBlocking_Des
        , Item_Skill_SpeedJab_Name
        , Item_Skill_SpeedJab_Des
        , Item_Skill_SpeedJab_UpDes
        , Item_Skill_SpeedHook_Name
        , Item_Skill_SpeedHook_Des
        , Item_Skill_SpeedHook_UpDes
        , Item_Skill_SpeedUppercut_Name
        , Item_Skill_SpeedUppercut_Des
        , Item_Skill_SpeedUppercut_UpDes
        , Item_Skill_DragonCombo_Name
        , Item_Skill_DragonCombo_Des
        , Item_Skill_DragonCombo_UpDes
        , Item_Skill_SupperButting_Name
        , Item_Skill_SupperButting_Des
        , Item_Skill_SupperButting_UpDes
        , Item_Skill_DrunkenPunch_Name
        , Item_Skill_DrunkenPunch_Des
        , Item_Skill_DrunkenPunch_UpDes
        , Item_Skill_Rage_Name
        , Item_Skill_Rage_Des
        , Item_Skill_Rage_UpDes
        , Item_Skill_Regeneration_Name
        , Item_Skill_Regeneration_Des
        , Item_Skill_Regeneration_UpDes
        , Item_Skill_SuperArmor_Name
        , Item_Skill_SuperArmor_Des
        , Item_Skill_SuperArmor_UpDes

        , Item_CostumeDisplayName_Hair_SantaCap
        , Item_CostumeDisplayName_Shirts_SantaShirts
        , Item_CostumeDisplayName_Pants_SantaPants
        , Item_CostumeDisplayName_Gloves_SantaGloves
        , Item_CostumeDisplayName_Shoes_SantaBoots
        , Item_CostumeDisplayName_Accessory_SantaBeard

        // Happy Belt 보상에 사용
        , Item_RewardItem_Cointext_SilverBelt
        , Item_RewardItem_Cointext_GoldBelt
        , Item_RewardItem_Cointext_WinnerFlow

        //치프의 추가 트레이닝
        , Item_GoldTrainingJab_DisplayName
        , Item_GoldTrainingHook_DisplayName
        , Item_GoldTrainingUppercut_DisplayName
        , Item_GoldTrainingMental_DisplayName
        , Item_GoldTrainingHealth_DisplayName
        , Item_FunkyHairstyleGrey_DisplayName
        , Item_FunkySkullTShirt_DisplayName
        , Item_FunkyCargoPants_DisplayName
        , Item_FunkySkullGloves_DisplayName
        , Item_FunkyBlackShoes_DisplayName
        , Item_SpikedBat_DisplayName
        , Item_JasonMask_DisplayName
        , Item_FunkyHairstyleRed_DisplayName
        , Item_FunkyTigerTShirt_DisplayName
        , Item_FunkyCombatPants_DisplayName
        , Item_FunkyCombatGloves_DisplayName
        , Item_FunkyCombatShoes_DisplayName
        , Item_MonkeySpanner_DisplayName
        , Item_RedMask_DisplayName
        , Item_FunkyHairstyleGreen_DisplayName
        , Item_FunkyTShirt_DisplayName
        , Item_FunkyPants_DisplayName
        , Item_FunkyGloves_DisplayName
        , Item_FunkyShoes_DisplayName
        , Item_Chickenbat_DisplayName
        , Item_FunkyMask_DisplayName
        , Item_ShaggyStyleGold_DisplayName
        , Item_YellowMartialArtsShirt_DisplayName
        , Item_YellowMartialArtsPants_DisplayName
        , Item_YellowMartialArtsShoes_DisplayName
        , Item_ShaggyStyleRed_DisplayName
        , Item_SkullLeatherGloves_DisplayName
        , Item_ConstructionGloves_DisplayName
        , Item_MagicGloves_DisplayName
        , Item_MorningStarGloves_DisplayName
        , Item_GoldenKnightSet_DisplayName
        , Item_VegabondSet_DisplayName
        , Item_SamuraiSet_DisplayName
        , Item_MuayThaiSet_DisplayName
        , Item_Captain_DisplayName
        , Item_ROBOSet_DisplayName
        , Item_FootballSet_DisplayName
        , Item_PunkASet_DisplayName
        , Item_PunkBSet_DisplayName
        , Item_PunkCSet_DisplayName
        , Item_YellowMartialArtsSet_DisplayName


        // 크레딧 라인
        , Credit_Title = 21000
        , Credit_GameVersion        // 게임 버젼
        , Credit_Published
        , Credit_DESC                 // Credit에 들어가는 내용 추가 및 변경
        , Credit_CSCODE
        , Credit_Contact
        , Credit_BuildVersion

        // UIText
        , UIText_Profile = 21100        // Profile
        , UIText_Status                 // Status
        , UIText_LocalBest              // Local Best
        , UIText_TrainingSelect         // 트레이닝 선택
        , UIText_Skin                   // Skin
        , UIText_Registry               // 등록
        , UIText_Retry                  // 다시 시도
        , UIText_Hospital               // 병원
        , UIText_PREV                   // Prev
        , UIText_Delete                 // Delete
        , UIText_Pop_Hospital           // %s - Round 이후에 병원 찾음
        , UIText_Recovery               // 부상 치료
        , UIText_AmateurLeague          // 아마추어 리그
        , UIText_ProLeague              // 프로 리그
        , UIText_Pop_Title_ChampionReward// 당신은 챔플레이어가 되었습니다.
        , UIText_Pop_Des_02
        , UIText_Pop_Title_Encouragement // 격려 메시지
        , UIText_Pop_Des_Encouragement    // 다음 시합부터는\n오른쪽 플레이어와 대결하는 무대가 됩니다.
        ,UIText_Pop_Des_SkillSelect      // 노하우 리스트 설명 입니다.

        , Count
    };

    /// <summary>
    /// Turns a member name into a StringId. Only names are accepted, and the match is
    /// case-sensitive, so numeric text like "1001" returns false. On false, id is left unchanged.
    /// </summary>
    public static bool Parse(ref StringTable.StringId id, string value)
    {
        if (Enum.IsDefined(typeof(StringTable.StringId), value) == false)
        {
            return false;
        }

        // IsDefined has just confirmed the name, so this Parse cannot fail.
        id = (StringTable.StringId)Enum.Parse(typeof(StringTable.StringId), value);
        return true;
    }

    /// <summary>
    /// Returns Unity's SystemLanguage name, for example "Korean". The value is logged each time
    /// this is called.
    /// </summary>
    public string GetLocaleLanguage()
    {
        string language = UnityEngine.Application.systemLanguage.ToString();
        Debug.Log("System Language : " + language);

        return language;
    }

    // 3
    public enum LangId : int
    {
        /// <summary>
        /// Names must match Unity SystemLanguage names. The loaders use ToString() of these values
        /// as file suffixes and SubItem keys.
        /// </summary>
        English = 0,
        Korean = 1,
        Japanese = 2,

        /// <summary>
        /// Count is used as the "nothing loaded" marker, not as a language.
        /// </summary>
        Count
    }

    /// <summary>
    /// The last StringTable to run Awake (or to draw gizmos in the editor) sets this. OnDestroy
    /// resets it to null.
    /// </summary>
    public static StringTable _instance;
    public static StringTable instance
    {
        get
        {
            return _instance;
        }
    }

    // 21119
    protected Dictionary<StringId, string> _items = new System.Collections.Generic.Dictionary<StringTable.StringId, string>();

    /// <summary>
    /// The path is built from Application.dataPath. The binary file has to be under
    /// Assets/Resources/Strings in the editor, or the matching data folder in a build.
    /// </summary>
    public string dataPath
    {
        get
        {
             return System.IO.Path.Combine(UnityEngine.Application.dataPath, "Resources/Strings"); 
        }
    }

    /// <summary>
    /// This has to be assigned. The binary file name comes from its name, and the XML fallback
    /// parses its text.
    /// </summary>
    public TextAsset _stringTableText;

    /// <summary>
    /// Count means no language has been loaded yet. GetItem and OnDrawGizmos both check for it.
    /// </summary>
    protected LangId _currLangId = LangId.Count;

    public LangId _defaultLangId = LangId.English;
    /// <summary>
    /// This always returns English and never reads _defaultLangId, so changing that field in the
    /// Inspector does not change the fallback language.
    /// </summary>
    public LangId defaultLangId
    {
        get
        {
            return LangId.English;
        }
    }

    /// <summary>
    /// Picks the LangId whose name matches the device's SystemLanguage name. Any language without a
    /// LangId member gets English.
    /// </summary>
    public LangId GetDefaultLanguage()
    {
        string language = UnityEngine.Application.systemLanguage.ToString();
        // LangId member names have to stay exactly the same as Unity's SystemLanguage names for
        // this match to work.
        if (Enum.IsDefined(typeof(LangId), language) == true)
        {
            return (LangId)Enum.Parse(typeof(LangId), language);
        }

        return defaultLangId;
    }

    protected System.Exception lastError = null;

    /// <summary>
    /// Reads "&lt;asset name&gt;.&lt;LangId&gt;" from the Strings folder, for example
    /// "Strings.Korean" when the asset is named Strings. Any exception is kept in lastError so
    /// Refresh can fall back to XML. The context menu runs this same load.
    /// </summary>
    [ContextMenu("Export")]
    void LoadFromBinary()
    {
        // Uses _currLangId, so Refresh has to set the language before calling this.
        string filename = string.Format("{0}.{1}", _stringTableText.name, _currLangId.ToString());
        string filepath = System.IO.Path.Combine(dataPath, filename);
        Debug.Log(filepath);

        // This is cleared before each try. A failure from an earlier load must not trigger the XML
        // fallback.
        lastError = null;
        FileStream filestream = null;
        try
        {
            filestream = new System.IO.FileStream(filepath, System.IO.FileMode.Open);

            BinaryReader binReader = new BinaryReader(filestream);

            // item 총 개수 입력
            int count = binReader.ReadInt32();
            // File layout: an Int32 count, then count pairs of an Int32 id and a BinaryReader
            // string, which is a 7-bit encoded length followed by UTF-8 bytes. Ids are stored as
            // numbers, so the enum values have to match the ones used when the file was written.
            for (int i = 0; i < count; ++i)
            {
                // 3. id
                StringId id = (StringId)binReader.ReadInt32();
                // 4. string
                string value = binReader.ReadString();

                // A duplicate id makes Add throw. Refresh empties _items again before the XML
                // fallback runs.
                _items.Add(id, value);
            }
        }
        catch (System.Exception e)
        {

            lastError = e;
            Debug.Log(e.ToString());
        }
        finally
        {
            if (filestream != null) filestream.Close();
        }
    }

    /// <summary>
    /// Builds _items from the XML asset for _currLangId. Tag expansion runs only here, so binary
    /// data has to hold final text.
    /// </summary>
    void LoadFromXml()
    {
        // The first character of the asset text is dropped before parsing, so XmlReader starts at
        // the second character. An empty asset makes Length - 1 equal -1, and Substring throws.
        using (StringReader stringreader = new StringReader(_stringTableText.text.Substring(1, _stringTableText.text.Length - 1)))
        {
            using (XmlReader reader = XmlReader.Create(stringreader))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Only "Item" elements are handed to ParserItem. It reads up to the
                            // matching end tag, so this loop picks up again after each item.
                            if (reader.Name == "Item")
                            {
                                ParserItem(reader);
                            }
                            break;
                        default:
                            break;
                    }
                }

                // Runs after every item is loaded, so a tag can point at any id in the file,
                // whatever the order in the file.
                ParseStringTags();
            }
        }
    }

    /// <summary>
    /// Reloads every string for langId. In play mode it tries the binary file first and uses XML
    /// only if that fails. In the editor it always uses XML.
    /// </summary>
    public void Refresh(LangId langId)
    {
        // This has to be set before loading, because both loaders choose the file and the SubItem
        // by _currLangId.
        _currLangId = langId;

        // The table is emptied first, so the load starts fresh and text from the previous language
        // does not mix in.
        _items.Clear();

        if (Application.isPlaying == true)
        {
            LoadFromBinary();

            // Any exception counts as failure here, including one thrown partway through the file.
            if (lastError != null)
            {
                _items.Clear();
                LoadFromXml();
            }
        }
        else
        {
            LoadFromXml();
        }

    }

    /// <summary>
    /// Reads one Item element, whose StringId attribute holds a member name. It then stores the
    /// text for the current language, or the text without a language, or an empty string. The
    /// reader is left on the Item end tag.
    /// </summary>
    void ParserItem(XmlReader reader)
    {
        string id_str = reader.GetAttribute("StringId");
        // An Item without a StringId, or with a name that is not a StringId member, is ignored. Its
        // SubItem children are then read by the outer loop, which only acts on "Item" elements.
        if (string.IsNullOrEmpty(id_str) == true || Enum.IsDefined(typeof(StringId), id_str) == false)
        {
            return;
        }

        StringId id = (StringId)Enum.Parse(typeof(StringId), id_str);

        Dictionary<string, string> values = new Dictionary<string, string>();

        // Text that comes before any SubItem is stored under the empty key. That key is the
        // language-neutral fallback used below.
        string langstr = string.Empty;
        while (reader.Read())
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    if (reader.Name == "SubItem")
                    {
                        // GetAttribute returns null when a SubItem has no LangId. The
                        // Dictionary.Add below then throws on the null key.
                        langstr = reader.GetAttribute("LangId");
                    }
                    break;
                case XmlNodeType.Text:
                    // Two text nodes for the same language in one Item make Add throw on the
                    // duplicate key.
                    values.Add(langstr, reader.Value);
                    break;

                case XmlNodeType.EndElement:
                    if (reader.Name == "Item")
                    {
                        string value = string.Empty;
                        // LangId names ("English", "Korean", "Japanese") are matched against the
                        // SubItem LangId attribute. The match is case-sensitive.
                        if (values.TryGetValue(_currLangId.ToString(), out value) == true)
                        {
                            string prevValue = string.Empty;
                            // Only this branch checks for an id that is already present; it logs
                            // the duplicate and keeps the first value.
                            if (_items.TryGetValue(id, out prevValue) == true)
                            {
                                Debug.Log("Key 충돌 key=" + id);
                            }
                            else
                            {
                                _items.Add(id, value);
                            }
                        }
                        else if (values.TryGetValue(string.Empty, out value) == true)
                        {
                            _items.Add(id, value);
                        }
                        else
                        {
                            // An Item with no matching text still gets an entry, so GetItem
                            // returns "" for it rather than "[ERROR]".
                            _items.Add(id, string.Empty);
                        }

                        // Returns as soon as the Item end tag is reached, so nested SubItem end
                        // tags do not end the item early.
                        return;
                    }
                    break;
            }
        }
    }

    protected void ParseStringTags()
    {
        // This walks every integer from Null up to Count, gaps between the numbered blocks
        // included. Values that are not members simply find no entry and are skipped.
        for(StringId id = StringId.Null; id < StringId.Count; ++id)
        {
            string src = string.Empty;
            if(_items.TryGetValue(id, out src) == false)
            {
                continue;
            }

            // Each entry is expanded in place in ascending id order. An entry that refers to a
            // lower id gets text that has already been expanded.
            _items[id] = ParseStringTag(src, 0);
        }
    }

    /// <summary>
    /// Expands every "[Name]" tag in src whose Name is a StringId member, looking from index
    /// onward, and returns the result. Tags naming no member stay as they are. For "Press
    /// [Menu_Next] now", from is 6 and to is 16, so tag is "Menu_Next" and the text of that id
    /// replaces it.
    /// </summary>
    protected string ParseStringTag(string src, int index)
    {
        int from = src.IndexOf("[", index);
        if(from == -1)
        {
            return src;
        }

        // This looks for ']' from the '[' just found, so a ']' before it is plain text.
        int to = src.IndexOf("]", from);
        if(to == -1)
        {
            return src;
        }

        // dst keeps the source text when the tag is not a known id, so scanning goes on with the
        // same string.
        string dst = src;

        // The tag is only the text between the brackets. "[]" gives an empty tag, which is no
        // member name and gets skipped.
        string tag = src.Substring(from + 1, to - from - 1);
        if(Enum.IsDefined(typeof(StringId), tag) == true)
        {
            StringId id = (StringId)Enum.Parse(typeof(StringId), tag);

            // GetItem reads _items while it is being rewritten. Entries already passed by
            // ParseStringTags come back expanded; later ones come back raw. Scanning again from
            // the same position expands any tags the inserted text brings in.
            string item = GetItem(id);
            // Replace swaps every copy of this tag in the string, not just the first, so repeated
            // tags cost one pass.
            dst = src.Replace(string.Format("[{0}]", tag), item);

            // Scanning starts again at from, not after the tag, because the inserted text may
            // itself contain tags at that spot.
            return ParseStringTag(dst, from);
        }

        // Scanning moves past the closing ']', so an unknown tag is kept as text and never looked
        // at again.
        return ParseStringTag(dst, to+1);
    }

    /// <summary>
    /// Returns the text for stringId, loading the default language first if nothing has been loaded
    /// yet. Ids with no entry give "[ERROR]".
    /// </summary>
    public string GetItem(StringId stringId)
    {
        // LangId.Count marks "not loaded yet". This lets GetItem work when it is called before
        // Awake, and in the editor.
        if(_currLangId == LangId.Count)
        {
            Refresh(defaultLangId);
        }

        // for editor
        string value = string.Empty;

        if (_items.TryGetValue(stringId, out value) == true)
        {
            return value;
        }

        // "[ERROR]" is not a StringId name, so if it ends up inside a tag expansion it is left as
        // plain text.
        return "[ERROR]";
    }

    /// <summary>
    /// Sets the instance and loads the device language, so lookups made after Awake use it.
    /// </summary>
    void Awake()
    {
        _instance = this;
        
        LangId langId = GetDefaultLanguage();
        Refresh(langId);

    }
    /// <summary>
    /// In edit mode this keeps a table loaded for scene views. It always reloads English, because
    /// defaultLangId is fixed.
    /// </summary>
    void OnDrawGizmos()
    {
        // At runtime Awake owns loading. Skipping here keeps play mode from switching back to
        // English.
        if(Application.isPlaying == true)
        {
            return;
        }

        _instance = this;

        // This reloads only when the language differs, so repeated gizmo draws do not parse the
        // XML again.
        if (_currLangId != defaultLangId)
        {
            Refresh(defaultLangId);
        }
    }

    /// <summary>
    /// Clears the static reference so later callers see null.
    /// </summary>
    void OnDestroy()
    {
        _instance = null;
    }
}
