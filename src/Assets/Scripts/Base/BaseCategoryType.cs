/// <summary>
/// Categories a base can belong to: default or patterns.
/// </summary>
public enum BaseCategoryType {
	Default,
	Patterns
}
