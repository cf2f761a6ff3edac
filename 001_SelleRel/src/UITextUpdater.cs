/*
 * Shows one chosen saved value, such as coins, level, a league best score, the player name or a
 * boost count, in the TextMesh and SpriteText components on this object or its children. Start
 * collects the components and maps _type to the name of an Update method. That name runs through
 * Invoke on enable, or on the next Update after Refresh sets the dirty flag. The public On
 * handlers receive broadcast messages and refresh only for the types each event affects.
 */
using UnityEngine;

[AddComponentMenu("Updater/Text")]
public class UITextUpdater : MonoBehaviour
{
    public enum eTextType
    {
        GameMoney = 0,
        Cash,
        Level,
        TrainingPoint,
        LeftStatusPoint,
        BestScoreSilverLeague,
        BestScoreGoldLeague,
        PlayerName,
        LevelUpCost,
        BestScoreGravesMode,
        CoinBoostCount,
        XpBoostCount,
    }

    public eTextType _type = eTextType.GameMoney;
    public bool _includeChild = false;

    protected TextMesh[] _meshes;
	protected SpriteText[] _sprites;

	/// <summary>
	/// Empty until Start maps _type; while empty, Invalidate does nothing, which covers the
	/// OnEnable that comes before Start.
	/// </summary>
	protected string _updateMethodName = string.Empty;
	protected bool dirty = false;

	protected void Start() {

		if (_includeChild) {
			_meshes = GetComponentsInChildren<TextMesh>();
			_sprites = GetComponentsInChildren<SpriteText>();
		} else {
			_meshes = GetComponents<TextMesh>();
			_sprites = GetComponents<SpriteText>();
		}

		UpdateMethodName();

		// Makes the first Update show the value once the components and method name are ready.
		dirty = true;
	}

	private void UpdateMethodName() {
		
		string methodName = string.Empty;
		switch(_type) {
		case eTextType.GameMoney:
			methodName = "UpdateGameMoney";
			break;
			
		case eTextType.Level:
			methodName = "UpdateLevel";
			break;
			
		case eTextType.Cash:
			methodName = "UpdateCash";
			break;
			
		case eTextType.TrainingPoint:
			methodName = "UpdateTrainingPoint";
			break;
			
		case eTextType.LeftStatusPoint:
			methodName = "UpdateLeftStatusPoint";
			break;
			
		case eTextType.BestScoreSilverLeague:
			methodName = "UpdateBestScoreSilverLeague";
			break;
			
		case eTextType.BestScoreGoldLeague:
			methodName = "UpdateBestScoreGoldLeague";
			break;
			
		case eTextType.PlayerName:
			methodName = "UpdatePlayerName";
			break;
			
		case eTextType.LevelUpCost:
			methodName = "UpdateLevelUpCost";
			break;
			
			case eTextType.BestScoreGravesMode:
			methodName = "UpdateBestScoreGravesMode";
			break;

			case eTextType.CoinBoostCount:
			methodName = "UpdateCoinBoostCount";
			break;

			case eTextType.XpBoostCount:
			methodName = "UpdateXpBoostCount";
			break;
		}
		
		_updateMethodName = methodName;
	}

	void OnEnable() {
		Invalidate();
	}

	/// <summary>
	/// Several Refresh calls before the next Update collapse into a single Invalidate.
	/// </summary>
	void Update() {
		if (dirty) {
			Invalidate();
			dirty = false;
		}
	}

	// 화면에 있는 Text 요소에는 Refresh를 사용한다.
	public void Refresh() {
		dirty = true;
	}
	
	// 화면에 없는 Text 요소에는 Invalidate를 사용한다.
	protected void Invalidate()
	{
		if (string.IsNullOrEmpty(_updateMethodName))
		{
			return;
		}

	    // Runs the method by name through Unity's Invoke, so the strings in UpdateMethodName must
	    // match the method names exactly.
	    Invoke(_updateMethodName, 0);
	}

	protected void UpdateText(string str) {
		foreach (TextMesh it in _meshes) {
			it.text = str;
		}

		foreach (SpriteText it in _sprites)
		{
			it.Text = str;
		}

	}

	protected void UpdateGameMoney() {
        // Example: 1234567 shows "1,234,567", -1500 shows "-1,500", and the third section makes
        // zero show "0".
        string moneyString = SaveData.GetCoin().ToString("#,#;-#,#;0");
		UpdateText(moneyString);
	}

	protected void UpdateCash() {
		string moneyString = SaveData.GetCoco().ToString ("#,#;-#,#;0");
		UpdateText(moneyString);
	}

	protected void UpdateLevel() {

		string levelString = SaveData.GetLevel().ToString();
		UpdateText(levelString);
	}

    protected void UpdateTrainingPoint()
    {
        StatUpgradeInfo trainingStatus = SaveData.GetUpgrade();
        int totalUseLimit = Constants.instance._trainLimitTotal;
		string str = GameEventHandler.GetTrainingPointString(trainingStatus, totalUseLimit);

		UpdateText(str);
    }

    protected void UpdateLeftStatusPoint()
    {
        string leftPointString = GameEventHandler.GetLeftStatusPoint().ToString();
		UpdateText(leftPointString);
    }

    protected void UpdateBestScoreSilverLeague()
    {
        // League 0 is shown as silver and league 1 as gold, so at least two leagues must exist.
        string id = Constants.instance.leagues[0].id;
        string scoreString = SaveData.GetLeagueBestMoney(id).ToString();
		UpdateText(scoreString);
    }

    protected void UpdateBestScoreGoldLeague()
    {
        string id = Constants.instance.leagues[1].id;
        string scoreString = SaveData.GetLeagueBestMoney(id).ToString();
		UpdateText(scoreString);
    }

    protected void UpdatePlayerName()
    {
        string playerName = SaveData.GetPlayerName();
		UpdateText(playerName);
    }

    protected void UpdateLevelUpCost()
    {
        int level = SaveData.GetLevel();
        int cost = Constants.instance.GetLevelUpCost(level);
        string costString = cost.ToString();
		UpdateText(costString);
    }

    protected void UpdateBestScoreGravesMode() {
        UpdateText(SaveData.GetGravesBestScore().ToString());
    }

    protected void UpdateCoinBoostCount() {
		// The format text comes from the StringTable entry, and string.Format places the boost
		// count in it.
		string format = StringTable.instance.GetItem(StringTable.StringId.Menu_Goldcoin_MyBoostItem);
		UpdateText(string.Format(format, SaveData.GetBoostCount(eBoosterType.COIN)));
    }

    protected void UpdateXpBoostCount() {
		string format = StringTable.instance.GetItem(StringTable.StringId.Menu_EXP_MyBoostItem);
		UpdateText(string.Format(format, SaveData.GetBoostCount(eBoosterType.XP)));
    }

    /// <summary>
    /// Answers the "OnGameCenterPlayerScoreLoaded" broadcast that GameCenterHelper sends after
    /// saving loaded scores, and refreshes only the best-score types.
    /// </summary>
    public void OnGameCenterPlayerScoreLoaded()
    {
        switch (_type)
        {
            case eTextType.BestScoreSilverLeague:
            case eTextType.BestScoreGoldLeague:
            case eTextType.BestScoreGravesMode:
                Refresh();
				break;
        }
    }

    public void OnCheckGiftItem() {
        switch (_type) {
        case eTextType.GameMoney:
        case eTextType.Cash:
            Refresh();
            break;
        }
    }

    public void OnPurchaseSuccess() {
        switch (_type) {
        case eTextType.GameMoney:
        case eTextType.Cash:
            Refresh();
            break;
        }
    }

	public void OnTrainingSuccess()
	{
	    switch (_type)
	    {
        case eTextType.GameMoney:
        case eTextType.Cash:
		case eTextType.TrainingPoint:
			Refresh();
			break;
		}
	}

	public void OnLevelChanged() {
		switch (_type) {
		case eTextType.Level:
		case eTextType.LeftStatusPoint:
		case eTextType.LevelUpCost:
			Refresh();
			break;
		}
	}
}
