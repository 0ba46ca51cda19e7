/// <summary>
/// This build is the free version. Nothing in the program changes it.
/// </summary>
public class IsFreeVersion
{
	public static bool IsFree = true;
}
