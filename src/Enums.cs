using UnityEngine;

[System.Serializable]
public enum Factions {
	PLAYER = 0, ENEMY = 1, NEUTRAL = 2
};

/// <summary>
/// Game phases driven by GameManager.Update and OnGUI. MENU is the start state; END_GAME is only
/// left by reloading.
/// </summary>
[System.Serializable]
public enum IState{
	/// <summary>
	/// Explicit integer values matter because Unity serializes enum fields by number; renumbering
	/// or reordering silently changes saved scenes and prefabs.
	/// </summary>
	POS_INI = 0,
	POS_TOW = 1,
	CombatInit = 2,
	END_GAME = 3,
	MENU 	 = 4
};

[System.Serializable]
public enum MenuState {
	MAIN 		= 0,
	CAMPAIGN 	= 1,
	SELECT		= 2,
	QUIT 		= 3
};

[System.Serializable]
public enum SoundIndex {
	FIRE = 0
};

[System.Serializable]
public enum SSstate{
	ACTIVE = 0,
	NULL = 1
};

[System.Serializable]
public enum TOWstate{
	ACTIVE = 0,				//Base functional in up state
	BUILD_EN = 1,			//Base is builing and allow to be made
	BUILD_DIS = 2			//Base is builing and not allow to be made
};
