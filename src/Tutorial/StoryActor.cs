namespace Tutorial
{
    /// <summary>
    /// Who speaks a story message; the value is the index of the actor's picture in the story
    /// message view.
    /// </summary>
    public enum StoryActor
    {
        /// <summary>
        /// The trooper who tells the story.
        /// </summary>
        Speach = 0,

        /// <summary>
        /// The girl of the story.
        /// </summary>
        Girl = 1
    }
}
