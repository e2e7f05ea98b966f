/// <summary>
/// Kinds of announcement: Championship (0) or Quest (1).
/// </summary>
public enum AnnounceType {
	Championship,
	Quest
}
