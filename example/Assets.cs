/*
 * Builds the game's ScriptableObject data in code each time an Assets is constructed: six items,
 * one quest, the enemy AI state graph and nine enemy stat sheets. Each item is an ItemData with
 * French and English text. Equipment items also get a back-reference from their WeaponObject or
 * ShieldObject and an Equip use. StateOf wires the five states together, and one stun decision
 * asset and one dying decision asset are shared by several states. The scene builders read the
 * results through the public fields and through Get, which looks items up by name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Les assets ScriptableObject du jeu (objets, armes, boucliers, quêtes), avec les valeurs de leurs fichiers
    /// </summary>
    public class Assets
    {
        /// <summary>
        /// Item fills this list in the order of the constructor calls, so index 0 is Khopesh and
        /// index 5 is the scarab. Get searches it from front to back.
        /// </summary>
        public readonly List<ItemData> Items = new List<ItemData>();
        public readonly QuestInfo[] Quests;
        /// <summary>
        /// Fight holds the state asset named "Attack". These five are the only states built here,
        /// and every enemy controller in Scenes starts from Patrol.
        /// </summary>
        public readonly State Patrol, Chase, Fight, Stunned, Dead;
        public readonly ScriptableEnnemy Fighter, EarthBoss, Archer, Blop, Gardian, ScareCrow, Tower, Boss, Giant;
        public readonly Sprite KeySprite = new Sprite { name = "Key" };
        public readonly Sprite MoneySprite = new Sprite { name = "Money" };

        public Assets()
        {
            Item("Khopesh", "Khopesh", "Une épée courbe en bronze.", "A curved bronze sword.", 40, ItemData.ItemType.WEAPON, 3f,
                Build.Asset<WeaponObject>("Khopesh", ("normalDamage", 10), ("maxDamage", 25), ("castSpeed", 1.5f), ("attackSpeed", 1f)));
            Item("Aegis", "Aegis", "Un bouclier de bois cerclé de fer.", "A wooden shield rimmed with iron.", 30, ItemData.ItemType.SHIELD, 4f,
                Build.Asset<ShieldObject>("Aegis", ("protection", 5), ("speed", 1f)));
            Item("Sabre", "Sabre", "Une lame légère et rapide.", "A light and quick blade.", 60, ItemData.ItemType.WEAPON, 2f,
                Build.Asset<WeaponObject>("Sabre", ("normalDamage", 15), ("maxDamage", 30), ("castSpeed", 2f), ("attackSpeed", 1.2f)));
            Item("Potion", "Potion", "Rend 30 points de vie.", "Gives back 30 health points.", 10, ItemData.ItemType.CONSOMABLE, 0.5f,
                null, Build.Asset<Heal>("HealthPotion", ("stat", Stat.Health), ("healValue", 30), ("usedItems", 1)));
            Item("Eau", "Water", "Rend 20 points de mana.", "Gives back 20 mana points.", 5, ItemData.ItemType.CONSOMABLE, 1f,
                null, Build.Asset<Heal>("Water", ("stat", Stat.Mana), ("healValue", 20), ("usedItems", 1)));
            Item("Scarabée", "Scarab", "Un scarabée d'or.", "A golden scarab.", 0, ItemData.ItemType.QUEST, 0.1f);

            Quests = new QuestInfo[]
            {
                Quest("Le remède du sage", "The elder's remedy", "Le sage a besoin de potions pour soigner les siens.",
                    "The elder needs potions to heal his people.",
                    Objective("Rassembler 3 potions", "Gather 3 potions", 3, false),
                    Objective("Vaincre un gardien", "Defeat a guardian", 1, true),
                    Objective("Atteindre la pyramide", "Reach the pyramid", 1, true)),
            };

            // Les états de l'IA et leurs transitions : la dernière décision vraie l'emporte, la mort en dernier
            Patrol = Build.Asset<State>("Patrol", ("actualState", "Patrol"));
            Chase = Build.Asset<State>("Chase", ("actualState", "Chase"));
            Fight = Build.Asset<State>("Attack", ("actualState", "Attack"));
            Stunned = Build.Asset<State>("Stunned", ("actualState", "Stunned"));
            Dead = Build.Asset<State>("Dead", ("actualState", "Dead"));
            // All five states exist before the first StateOf call because a Transition stores the
            // target State reference. If Patrol were wired before Chase was assigned, its
            // transition would hold null. These two decision assets are each built once and reused
            // by every state that lists them.
            Decision dying = Build.Asset<DyingDecision>("isDying");
            Decision stun = Build.Asset<GetStuned>("GetStuned");
            StateOf(Patrol, Build.Asset<PatrolAction>("Patrol"),
                (Build.Asset<PlayerSpotted>("PlayerSpotted"), Chase), (stun, Stunned), (dying, Dead));
            StateOf(Chase, Build.Asset<ChaseAction>("ChasePlayer"),
                (Build.Asset<AtRangeForAttack>("AtRangeForAttack"), Fight), (Build.Asset<PlayerOutOfSight>("PlayerOutOfSight"), Patrol),
                (Build.Asset<FarFromPos>("FarFromPos"), Patrol), (stun, Stunned), (dying, Dead));
            StateOf(Fight, Build.Asset<Attack>("Attack"),
                (Build.Asset<PlayerOutOfRange>("OutOfRangePlayer"), Chase), (stun, Stunned), (dying, Dead));
            StateOf(Stunned, Build.Asset<StunnedAction>("Stunned"), (Build.Asset<EndOfStun>("EndOfStun"), Chase), (dying, Dead));
            // Dead gets its one action and an empty transition array, so it has no decision that
            // leads out of it.
            StateOf(Dead, Build.Asset<DyingAction>("Dying"));

            // Arguments map in order to health, defense, attack, attackSpeed, patrolSpeed,
            // chaseSpeed, attackRange, TriggeredDistance and rangeUntilPatrol. For example,
            // Fighter gets 40 health, 2 defense, 10 attack, attack range 2, trigger distance 4 and
            // 25 until patrol.
            Fighter = Enemy("Fighter", "Gardien", 40, 2, 10, 1.5f, 2f, 4f, 2f, 4f, 25f);
            Archer = Enemy("Archer", "Archer", 30, 1, 8, 2f, 2f, 3f, 15f, 4f, 30f);
            Blop = Enemy("Blop", "Blop", 20, 0, 6, 2f, 1.5f, 3f, 6f, 3f, 25f);
            // Gardian, ScareCrow and Tower get 0 attack and 0 patrol and chase speeds.
            Gardian = Enemy("Gardian", "Gardien de pierre", 60, 4, 0, 2f, 0f, 0f, 3f, 4f, 20f);
            ScareCrow = Enemy("ScareCrow", "Épouvantail", 30, 0, 0, 2f, 0f, 0f, 2f, 2f, 20f);
            Tower = Enemy("Tower", "Tour", 50, 3, 0, 1f, 0f, 0f, 12f, 4f, 30f);
            Boss = Enemy("Boss", "Colosse", 120, 3, 20, 3f, 2f, 4f, 10f, 6f, 40f);
            Giant = Enemy("Giant", "Géant", 40, 2, 12, 2f, 1.5f, 3f, 2.5f, 4f, 25f);
            EarthBoss = Enemy("EarthBoss", "Golem", 300, 5, 30, 6f, 3f, 6f, 20f, 15f, 60f);
        }

        private static ScriptableEnnemy Enemy(string _asset, string _name, int _health, int _defense, int _attack, float _attackSpeed, float _patrolSpeed,
            float _chaseSpeed, float _attackRange, float _triggered, float _untilPatrol)
        {
            return Build.Asset<ScriptableEnnemy>(_asset, ("ennemyName", _name), ("healthPoint", _health), ("defense", _defense), ("attack", _attack),
                ("attackSpeed", _attackSpeed), ("patrolSpeed", _patrolSpeed), ("chaseSpeed", _chaseSpeed), ("attackRange", _attackRange),
                ("TriggeredDistance", _triggered), ("rangeUntilPatrol", _untilPatrol));
        }

        /// <summary>
        /// Gives the state exactly one action and replaces its transitions with one Transition per
        /// tuple, keeping the tuple order. Only decision and trueState are filled in.
        /// </summary>
        private static void StateOf(State _state, ActionAI _action, params (Decision decision, State next)[] _transitions)
        {
            _state.actions = new[] { _action };
            _state.transitions = new Transition[_transitions.Length];
            for (int i = 0; i < _transitions.Length; i++)
            {
                _state.transitions[i] = new Transition { decision = _transitions[i].decision, trueState = _transitions[i].next };
            }
        }

        /// <summary>
        /// Returns the first item whose localised name text or asset name equals _name, or null if
        /// none matches. Asset names are the English names given to Item, so Get("Khopesh") finds
        /// the first item. A caller that reads .equipement on a null result throws.
        /// </summary>
        public ItemData Get(string _name)
        {
            return Items.Find(i => i.nom.ToString() == _name || i.name == _name);
        }

        /// <summary>
        /// The list always holds French at index 0 and English at index 1. Every localised text in
        /// this class is built through here in that order.
        /// </summary>
        public static LocalisedString L(string _fr, string _en)
        {
            return new LocalisedString(new List<string> { _fr, _en });
        }

        private void Item(string _fr, string _en, string _descFr, string _descEn, int _price, ItemData.ItemType _type, float _weight,
            Equipement _equipement = null, ItemUtilisation _utilisation = null)
        {
            // The asset is named after the English text, and that name is what Get compares. Each
            // item gets its own empty mesh, a Standard-shader material and a sprite, each named by
            // _en.
            ItemData item = Build.Asset<ItemData>(_en, ("m_name", L(_fr, _en)), ("m_description", L(_descFr, _descEn)),
                ("m_itemPrice", _price), ("m_itemType", _type), ("m_weight", _weight),
                ("m_mesh", new Mesh { name = _en }), ("m_Materials", new[] { new Material(Shader.Find("Standard")) }),
                ("m_sprite", new Sprite { name = _en }));
            item.equipement = _equipement;
            item.utilisation = _utilisation;
            // For equipment, the Khopesh, Aegis and Sabre weapon or shield asset gets its itemData
            // pointed back at this item. Its utilisation is then replaced by an Equip asset,
            // overriding any _utilisation passed alongside it. Consumables keep their Heal asset,
            // and the scarab keeps null.
            if (_equipement != null)
            {
                Build.Set(_equipement, "itemData", item);
                item.utilisation = Build.Asset<Equip>("Equip");
            }
            Items.Add(item);
        }

        private static QuestInfo Quest(string _fr, string _en, string _descFr, string _descEn, params Objective[] _objectives)
        {
            QuestInfo quest = ScriptableObject.CreateInstance<QuestInfo>();
            quest.name = _en;
            quest.nom = L(_fr, _en);
            quest.description = L(_descFr, _descEn);
            // The objectives are copied into a new list, so the quest does not share the params
            // array.
            quest.objectives = new List<Objective>(_objectives);
            return quest;
        }

        // Objective n'a qu'un constructeur de copie : l'asset est désérialisé champ par champ
        private static Objective Objective(string _fr, string _en, int _max, bool _waiting)
        {
            // GetUninitializedObject runs no constructor and no field initialiser. Every field
            // other than the three set below keeps its default: null, zero or false.
            Objective o = (Objective)RuntimeHelpers.GetUninitializedObject(typeof(Objective));
            o.description = L(_fr, _en);
            o.maxProgress = _max;
            o.WaitingPreviousObjective = _waiting;
            return o;
        }
    }
}
