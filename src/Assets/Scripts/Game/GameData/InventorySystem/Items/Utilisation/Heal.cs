/*
 * Item use that adds a set amount to one chosen player stat.
 */
using UnityEngine;

public enum Stat { Health, Mana, Stamina }

/// <summary>
/// Script pour utiliser les item de guérison
/// </summary>
[CreateAssetMenu(fileName = "Heal", menuName = "Item/Utilisation/Heal")]
public class Heal: ItemUtilisation
{
    [SerializeField]private Stat stat;
    [SerializeField]private int healValue = 1;

    public override int Use(ItemData d,GameObject go)
    {
        // The target only has to carry a PlayerManager; the amount goes onto
        // PlayerManager.Instance's info, and 1 is returned whether or not anything changed.
        if (go.GetComponent<PlayerManager>() != null)
        {
            switch(stat)
            {
                case Stat.Health: PlayerManager.Instance.Info.Health += healValue;break;
                case Stat.Mana: PlayerManager.Instance.Info.Mana += healValue;break;
                case Stat.Stamina: PlayerManager.Instance.Info.Stamina += healValue;break;
            }
        }
        return 1;
    }
}
