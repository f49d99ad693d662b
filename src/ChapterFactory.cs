
/// <summary>
/// Builds the chapter component for a chapter id. GetChapterById reads the chapter type from a new
/// ChapterModel and picks the matching ChapterCom subclass (normal, reward, boss or first tutorial)
/// on the root's GameObject, while GetEndlessChapterById always uses EndlessChapterCom. Both call
/// Init with the model and the root before returning the component.
/// </summary>
public class ChapterFactory
{
    public ChapterFactory()
    {
    }

    public ChapterCom GetChapterById(int id, GamePanelCom root)
    {
        var cm = new ChapterModel(id);
        ChapterCom cc = null;


        switch (cm.GetChapterType())
        {
            case eChapterType.Normal:
                cc = root.gameObject.GetMissingComponent<NormalChapterCom>();
                break;
            case eChapterType.Reward:
                cc = root.gameObject.GetMissingComponent<RewardChapterCom>();
                break;
            case eChapterType.Boss:
                cc = root.gameObject.GetMissingComponent<BossChapterCom>();
                break;
            case eChapterType.Tutorial1:
                cc = root.gameObject.GetMissingComponent<Tutorial1ChapterCom>();
                break;
        }

        cc.Init(cm, root);
        return cc;
    }

    public EndlessChapterCom GetEndlessChapterById(int id, GamePanelCom root)
    {
        var cm = new ChapterModel(id);
        var cc = root.gameObject.GetMissingComponent<EndlessChapterCom>();

        cc.Init(cm, root);

        return cc;
    }
}
