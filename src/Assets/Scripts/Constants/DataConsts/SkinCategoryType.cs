/// <summary>
/// Lists eight categories; Default comes first, so it is zero, the value a field of this type holds
/// until it is set.
/// </summary>
public enum SkinCategoryType {
	Default,
	Emoji,
	Animals,
	Symbols,
	Sports,
	Satire,
	Memes,
	Flags
}
