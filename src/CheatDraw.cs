/// <summary>
/// Five tile suits in the order MjGameControl.CheckSuit indexes them, then none.
/// </summary>
public enum CheatDraw { character, circle, bamboo, wind, flower, none }
