/*
 * Subclass of TutorialManager that passes the save manager to its base and registers no tutorials.
 */
using PririTo;

public class ColorShootTutorialManager : TutorialManager
{
	public ColorShootTutorialManager( ISaveManager mgr ) : base ( mgr )
	{
	}

	public override void InitTutorials()
	{
	}
}
