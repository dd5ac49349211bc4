/// <summary>How far PressHereController's omamori tutorial has gone.</summary>
public enum OmamoriTutorialState
{
    OmamoriTutorial0, OmamoriTutorial1, OmamoriTutorial2, OmamoriTutorial3
}
