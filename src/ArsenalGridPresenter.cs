/*
 * Keeps an arsenal grid view in step with the player's arsenal for a skills collection handed in
 * from outside. SetSkillsCollection stores the facade and fills the view, and while the component
 * is enabled each Arsenal.Updated event fills it again.
 */
using UnityEngine;
using Dranera.PocketTroopers;

public sealed class ArsenalGridPresenter : MonoBehaviour
{
    [SerializeField]
    private ArsenalGridView view;
    
    private SkillsCollectionsFacade skillsCollectionsFacade;

    public ArsenalGridView SkillsGridView
    {
        get { return view; }
    }

    private Arsenal Arsenal
    {
        get { return GameContext.Game.Player.Army.Arsenal; }
    }

    #region Unity methods

    private void OnDisable()
    {
        Arsenal.Updated -= Arsenal_Updated;
    }

    private void OnEnable()
    {
        Arsenal.Updated += Arsenal_Updated;
    }

    #endregion

    public void SetSkillsCollection(SkillsCollectionsFacade skillsCollectionsFacade)
    {
        this.skillsCollectionsFacade = skillsCollectionsFacade;
        view.Setup(Arsenal, skillsCollectionsFacade);
    }

    private void Arsenal_Updated()
    {
        // Arsenal updates that arrive before SetSkillsCollection has been called are ignored.
        if (skillsCollectionsFacade != null)
        {
            view.Setup(Arsenal, skillsCollectionsFacade);
        }
    }
}
