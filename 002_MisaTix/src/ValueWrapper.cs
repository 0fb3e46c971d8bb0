/// <summary>A single value that XmlSerializer can write and read.</summary>
public class ValueWrapper<T>
{
	public T Value;
}
