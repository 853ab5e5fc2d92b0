/// <summary>
/// A game event without data, for classes that keep an event of their own.
/// </summary>
public delegate void GameEvent();
