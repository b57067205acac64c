/// <summary>
/// Switch positions, map level kinds and skins, and the languages; OneSide and Dubleside equal
/// SingleSide and Dualside.
/// </summary>
public enum GameTypeSwitcherPositions {
	DualSide,
	SingleSide,
	OneSide = SingleSide
}

public enum GameSceneSwitcherPositions {
	Scene1,
	Scene2,
	Scene3
}

public enum MapSkins {
	Scene1,
	Scene2,
	Scene3
}

public enum LevelTypes {
	Dualside,
	Singleside,
	Dubleside = Dualside
}

public enum Languages {
	Russian,
	Ukrainian,
	English,
	Italian,
	Spanish,
	French,
	German,
	Chinese,
	Japanese,
	Korean,
	Portuguese
}
