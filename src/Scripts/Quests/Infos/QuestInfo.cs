using UnityEngine;


[CreateAssetMenu(fileName = "Quest", menuName = "PNJ/Quest")]

public class QuestInfo : ScriptableObject
{
    /* QuestInfo give the type of a quest
     * 
     * A quest became "QuestInfo" when you kwon what you need to complete it
     * in other word : when you click on quest, you see what you have to do 
     * to complete it so you enter in a QuestInfo
     * 
     */
    public LocalisedString nom;
    public LocalisedString description;
    public System.Collections.Generic.List<Objective> objectives;
   
    /// <summary>
    /// Gives every newly created asset non-null strings and an empty objective list to fill in.
    /// </summary>
    private QuestInfo() : base()
    {
        nom = new LocalisedString(1);
        description = new LocalisedString(1);
        objectives = new System.Collections.Generic.List<Objective>();
    }
}
