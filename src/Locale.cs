using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts and fonts in the current language: "English" is English, any other language string is
/// Korean.
/// </summary>
public class Locale
{
	public enum eFontType { TYPE_BASIC, TYPE_BOLD }

	// id: { English, Korean }
	private static readonly Dictionary<int, string[]> texts = new Dictionary<int, string[]>
	{
		{ 0, new string[] { "Choose Your Runner", "달릴 친구를 고르세요" } },
		{ 1, new string[] { "Run", "달리기" } },
		{ 2, new string[] { "Leaderboard", "순위표" } },
		{ 3, new string[] { "Achievements", "업적" } },
		{ 4, new string[] { "Sign in", "로그인" } },
		{ 5, new string[] { "Sign out", "로그아웃" } },
		{ 6, new string[] { "Sound", "소리" } },
		{ 7, new string[] { "Language", "언어" } },
		{ 8, new string[] { "Watch an ad to earn gold", "광고를 보고 골드를 받으세요" } },
		{ 9, new string[] { "An ad is ready. Watch it now?", "광고가 준비되었습니다. 지금 보시겠습니까?" } },
		{ 10, new string[] { "No ad is ready yet. Please try again in a moment.", "아직 준비된 광고가 없습니다. 잠시 후 다시 시도해 주세요." } },
		{ 11, new string[] { "Get ready to run!", "달릴 준비를 하세요!" } },
		{ 12, new string[] { "Stage Clear!", "스테이지 클리어!" } },
		{ 13, new string[] { "Loading...", "불러오는 중..." } },
		{ 14, new string[] { "Tip: tap twice to double jump.", "팁: 두 번 누르면 이단 점프를 해요." } },
		{ 15, new string[] { "Coming Soon", "준비 중" } },
		{ 16, new string[] { "Mission needed: score higher in the previous stage", "미션 필요: 이전 스테이지에서 더 높은 점수를 얻으세요" } },
		{ 18, new string[] { "HP", "체력" } },
		{ 19, new string[] { "Power", "공격력" } },
		{ 20, new string[] { "Defense", "방어력" } },
		{ 21, new string[] { "Luck", "행운" } },
		{ 22, new string[] { "Faster and faster!", "더 빨리 달려요!" } },
		{ 26, new string[] { "Do you want to quit the game?", "게임을 종료하시겠습니까?" } },
		{ 27, new string[] { "Notice: your progress is saved on this device.", "알림: 진행 상황은 이 기기에 저장됩니다." } },
		{ 29, new string[] { "Run till the end!", "끝까지 달려요!" } },
		{ 30, new string[] { "Paused. Going back to the menu ends this run without saving it.", "일시 정지. 메뉴로 돌아가면 이번 기록은 저장되지 않습니다." } },
		{ 31, new string[] { "You Win!", "승리!" } },
		{ 32, new string[] { "Game Over", "게임 오버" } },
		{ 33, new string[] { "You got {0} gold!", "{0} 골드를 받았습니다!" } },
		{ 34, new string[] { "Ads are not available right now.", "지금은 광고를 볼 수 없습니다." } },
	};

	bool IsEnglish()
	{
		return GlobalGameManager.instance.option.languageString == "English";
	}

	public string GetText(int id)
	{
		string[] text;
		if (!texts.TryGetValue(id, out text))
		{
			Debug.Log("No locale text " + id);
			return string.Empty;
		}
		return text[IsEnglish() ? 0 : 1];
	}

	// fonts: 0 English, 1 Korean; the bold ones follow at 2 and 3.
	public Font GetFont(int type = -1)
	{
		int index = IsEnglish() ? 0 : 1;
		if (type == (int)eFontType.TYPE_BOLD)
		{
			index += 2;
		}
		return GlobalGameManager.instance.fonts[index];
	}
}
