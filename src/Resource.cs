/// <summary>
/// What a farm point yields and an ant carries; Nothing is an empty-handed ant.
/// </summary>
public enum Resource {
	Nothing,
	Food,
	Material
}
