/// <summary>
/// A single value handed to a smart string as {skillLevel}.
/// </summary>
public class d<T>
{
	public T skillLevel;

	public d(T skillLevel)
	{
		this.skillLevel = skillLevel;
	}
}
