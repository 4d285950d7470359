using UnityEngine;

/// <summary>
/// Every value lives in PlayerPrefs under a fixed key prefix plus an index. Setters write and then
/// return the value read back through the matching getter. A key that was never written reads as
/// its getter's default.
/// </summary>
public class PlayerPrefData {
    //캐릭터별 레벨을 반환받음
    public static int GetCharacterLevel(int characterIndex) {
        // A level that was never saved reads as 1, not 0.
        return PlayerPrefs.HasKey("CharLevel" + characterIndex) ? PlayerPrefs.GetInt("CharLevel" + characterIndex) : 1;
    }

    //캐릭터별 알맞는 레벨을 설정함
    public static int SetCharacterLevel(int characterIndex, int newLevel) {
        PlayerPrefs.SetInt("CharLevel" + characterIndex, newLevel);
        return GetCharacterLevel(characterIndex);
    }

    //캐릭터별 능력치 레벨 반환
    public static int GetCharacterPropertyLevel(int characterIndex, int propertyIndex) {
        // The indices are joined with no separator. Character 1 with property 12 and character 11
        // with property 2 both map to "CharProperty112".
        return PlayerPrefs.HasKey("CharProperty" + characterIndex + propertyIndex) ? PlayerPrefs.GetInt("CharProperty" + characterIndex + propertyIndex) : 1;
    }

    //캐릭터별 능력치 레벨을 설정함
    public static int SetcharacterPropertyLevel(int characterIndex, int propertyIndex, int newLevel) {
        // This writes the same joined key the getter reads, so the same index pairs share a stored
        // level.
        PlayerPrefs.SetInt("CharProperty" + characterIndex + propertyIndex, newLevel);
        return GetCharacterPropertyLevel(characterIndex, propertyIndex);
    }

    //캐릭터 보유여부
    public static int GetOwnStatus(int characterIndex) {
        //기본 캐릭터는 보유중임
        if (characterIndex == 0) {
            // Owned status for character 0 never depends on a stored key.
            return 1;
        }
        return PlayerPrefs.HasKey("CharOwnStatus" + characterIndex) ? PlayerPrefs.GetInt("CharOwnStatus" + characterIndex) : 0;
    }
    //캐릭터 보유 상태를 변경함
    public static int SetOwnStatus(int characterIndex, int status) {
        // Character 0 is always owned. The status passed in is not stored and 1 is returned.
        if (characterIndex == 0) {
            return 1;
        }
        PlayerPrefs.SetInt("CharOwnStatus" + characterIndex, status);
        return GetOwnStatus(characterIndex);
    }

    //아이템 갯수 반환
    public static int GetItemRevive() {
        return PlayerPrefs.HasKey("ItemRevive") ? PlayerPrefs.GetInt("ItemRevive") : 0;
    }
    //아이템 갯수 변경
    public static int SetItemRevieve(int item) {
        PlayerPrefs.SetInt("ItemRevive", item);
        return GetItemRevive();
    }
    //아이템 갯수 반환
    public static int GetItemShield() {
        return PlayerPrefs.HasKey("ItemShield") ? PlayerPrefs.GetInt("ItemShield") : 0;
    }
    //아이템 갯수 변경
    public static int SetItemShield(int item) {
        PlayerPrefs.SetInt("ItemShield", item);
        return GetItemShield();
    }

    //현재 보유중인 GOLD 개수 Get
    public static int GetGold() {
        // A new install starts with 500 gold until the first SetGold call. After that, the stored
        // value is used, even 0.
        return PlayerPrefs.HasKey("Gold") ? PlayerPrefs.GetInt("Gold") : 500;
    }
    //현재 보유중인 GOLD 개수 Set
    public static int SetGold(int gold) {
        PlayerPrefs.SetInt("Gold", gold);
        return GetGold();
    }

    //누적 GOLD(랭킹용) Get
    public static int GetTotalGold() {
        return PlayerPrefs.HasKey("TotalGold") ? PlayerPrefs.GetInt("TotalGold") : 0;
    }
	
    //누적 GOLD(랭킹용) Set
    public static int SetTotalGold(int gold) {
        PlayerPrefs.SetInt("TotalGold", gold);
        return GetTotalGold();
    }

    //각 스테이지별 최고점
    public static float GetHighScores(int stageIndex) {
        // High scores are stored as floats under their own keys. They read as 0 for a stage never
        // played.
        return PlayerPrefs.HasKey("HighScore" + stageIndex) ? PlayerPrefs.GetFloat("HighScore" + stageIndex) : 0;
    }
    //각 스테이지별 최고점 설정
    public static float SetHighScores(int stageIndex, float highscore) {
        PlayerPrefs.SetFloat("HighScore" + stageIndex, highscore);
        return GetHighScores(stageIndex);
    }

    //스테이지별 실패 횟수
    public static int GetDefeatCount(int stageIndex) {
        return PlayerPrefs.HasKey("DefeatCount" + stageIndex) ? PlayerPrefs.GetInt("DefeatCount" + stageIndex) : 0;
    }
    //스테이지별 실패 횟수 변경
    public static int SetDefeatCount(int stageIndex, int count) {
        PlayerPrefs.SetInt("DefeatCount" + stageIndex, count);
        return GetDefeatCount(stageIndex);
    }

    //선택한 캐릭터 인덱스
    public static int GetSelectedCharIndex() {
        return PlayerPrefs.HasKey("SelectedCharIndex") ? PlayerPrefs.GetInt("SelectedCharIndex") : 0;
    }
    //선택한 캐릭터 인덱스 변경
    public static int SetSelectedCharIndex(int charIndex) {
        PlayerPrefs.SetInt("SelectedCharIndex", charIndex);
        return GetSelectedCharIndex();
    }

    //현재 볼륨 세팅값
    public static float GetSoundValue() {
        // Volume defaults to 1 when unset.
        return PlayerPrefs.HasKey("SoundValue") ? PlayerPrefs.GetFloat("SoundValue") : 1;
    }
    //볼륨 세팅
    public static float SetSoundValue(float value) {
        PlayerPrefs.SetFloat("SoundValue", value);
        return GetSoundValue();
    }

    //어디까지 스토리 진행했는지는 여기로
    public static int GetStageClear(int stage) {	//해당 라운드의 클리어여부 확인 (1:클리어 , 0 : 클리어 x)
        return PlayerPrefs.HasKey("StageClear" + stage) ? PlayerPrefs.GetInt("StageClear" + stage) : 0;
    }
    public static int SetStageClear(int stage, int clear) {	//해당 라운드의 클리어 여부 저장 (1:클리어 , 0 : 클리어 x)
        PlayerPrefs.SetInt("StageClear" + stage, clear);
        return GetStageClear(stage);
    }
    public static string GetLanguageString() {  //언어 정보
        //"LanguageString"에 값이 없으면 시스템 언어. 그것도 한글이 아니면 영어로 세팅
        return PlayerPrefs.HasKey("LanguageString") ? PlayerPrefs.GetString("LanguageString") : (Application.systemLanguage == SystemLanguage.Korean ? "Korean" : "English");
    }
    public static string SetLanguageString(string language) {   //언어 정보 저장
        PlayerPrefs.SetString("LanguageString", language);

        return GetLanguageString();
    }

    //해당 랭킹(스테이지)의 제출한 최고기록 (리더보드 복구 시스템에 사용)
    public static float GetSubmittedHighScore(int stage) {
        return PlayerPrefs.HasKey("SubmittedHighScore" + stage) ? PlayerPrefs.GetFloat("SubmittedHighScore" + stage) : 0;
    }
    public static float SetSubmittedHighScore(int stage, float score) {
        PlayerPrefs.SetFloat("SubmittedHighScore" + stage, score);
        return GetSubmittedHighScore(stage);
    }

    //실전 이벤트 쿠폰 (리더보드 복구 시스템에 사용)
    //0 = 없다, 1 = 있다, 2 = 사용해서 없어짐
    public static int GetCouponStatus(int coupon) {
        // A coupon that was never written reads as 0.
        return PlayerPrefs.HasKey("Coupon" + coupon) ? PlayerPrefs.GetInt("Coupon" + coupon) : 0;
    }
    public static int SetCouponStatus(int coupon, int status) {
        PlayerPrefs.SetInt("Coupon" + coupon, status);
        return GetCouponStatus(coupon);
    }

    //마지막으로 저장한 스테이지(리더보드 복구 시스템에 사용)
    public static int GetLastSavedStage() {
        return PlayerPrefs.HasKey("LastStage") ? PlayerPrefs.GetInt("LastStage") : 0;
    }
    public static int SetLastSavedStage(int stage) {
        PlayerPrefs.SetInt("LastStage", stage);
        return GetLastSavedStage();
    }

    //커스토머 ID (앱 지울 때마다 새로 만들어짐(PlayerPref 삭제됨) , 리더보드 복구 시스템에 사용)
    public static int SetCustomerID() {
        // The int overload of Random.Range excludes its upper bound, so the ID is 0 to 99999.
        PlayerPrefs.SetInt("CustomerID", Random.Range(0, 100000));
        return GetCustomerID();
    }
    public static int GetCustomerID() {
        // Reading the ID the first time also creates and stores one. A second call returns that
        // same number until the prefs are cleared.
        return PlayerPrefs.HasKey("CustomerID") ? PlayerPrefs.GetInt("CustomerID") : SetCustomerID();
    }
}
