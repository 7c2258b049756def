namespace zaltanix.tutorial
{
    /// <summary>
    /// A component beside a TutorialController that decides whether the tutorial may start.
    /// </summary>
    public interface ITutorialCondition
    {
        bool CanEnableTutorial();
    }
}
