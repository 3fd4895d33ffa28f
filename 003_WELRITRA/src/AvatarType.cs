/// <summary>
/// Avatar kinds; Invisible is -1, and the rest count up from 0 at MaleAvatar.
/// </summary>
public enum AvatarType {
	Invisible = -1,
	MaleAvatar,
	FemaleAvatar,
	PolyperfectAvatar,
	SyntyPirate,
	SyntyHorror,
	SyntyScifi,
	Test,
	Poly1,
	Poly2,
}
