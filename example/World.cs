using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Le village et la pyramide : habitants, ennemis, objets au sol, coffre, clé et porte, levier, fontaine, point de sauvegarde, portail
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the village: camera and ball skill, villagers, the elder's quest, save points,
        /// fountain, chest, keys, doors, enemies, spells and the ways out.
        /// </summary>
        private static void Village()
        {
            // La caméra du village est aussi celle du premier prototype : CameraControler suit le joueur, LastSkillManager
            // échange le joueur et sa boule
            GameObject camera = MainCamera(new Vector3(0f, 3f, -46f));
            // The ball is created disabled, so only the player is present at start;
            // LastSkillManager gets it as BallSkillGo.
            GameObject ball = Obj("BallSkill", null, typeof(Rigidbody), typeof(Flight));
            ball.AddComponent<SphereCollider>().radius = 1f;
            // LayerMask.GetMask returns an int, so the cast keeps the value boxed as a LayerMask.
            Add<BallSkillControler>(ball, ("rayonCercleAppro", 1f), ("groundCheckRadius", 0.3f), ("groundLayers", (LayerMask)LayerMask.GetMask("Ground")));
            ball.SetActive(false);
            // The target is PlayerManager.Instance, so the player must already exist when this
            // scene is built.
            Add<CameraControler>(camera, ("speed", new Vector2(2f, 2f)), ("distance", 6f), ("verticalMin", -30f), ("verticalMax", 60f),
                ("initialPositionOffset", new Vector3(0f, 1.6f, 0f)), ("offsetReactionMinMagnitude", 0.1f), ("offsetReactionDuration", 0.5f),
                ("offsetMagnitude", 5f), ("collisionLayers", (LayerMask)LayerMask.GetMask("Ground")), ("target", PlayerManager.Instance.transform));
            Add<LastSkillManager>(camera, ("PlayerGo", PlayerManager.Instance.gameObject), ("BallSkillGo", ball));
            Add<FadingObjectBeetweenCamPlayer>(camera, ("AlphaShader", Shader.Find("AlphaFade")), ("AlphaTex", new Texture2D(1, 1)),
                ("mask", (LayerMask)LayerMask.GetMask("Default")));
            GameObject pillar = Obj("Pillar", null, new Vector3(0f, 1.5f, -43f), typeof(MeshRenderer));
            Box(pillar, Vector3.zero, new Vector3(1f, 3f, 1f));
            Ground("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(300f, 1f, 300f));
            Pnj("Elder", new Vector3(-6f, 0f, -30f), PNJType.Interactable, new List<int> { 0 }, 0f);
            Pnj("Trader", new Vector3(6f, 0f, -30f), PNJType.Interactable, new List<int> { 1 }, 30f,
                new Item(s_assets.Get("Potion"), 3), new Item(s_assets.Get("Sabre"), 1));
            Pnj("Merchant", new Vector3(12f, 0f, -30f), PNJType.Interactable, new List<int> { 1 }, 200f,
                new Item(s_assets.Get("Potion"), 5), new Item(s_assets.Get("Water"), 5), new Item(s_assets.Get("Sabre"), 1));
            Pnj("Villager", new Vector3(-18f, 0f, -30f), PNJType.Random, new List<int>(), 0f);
            Pnj("Peddler", new Vector3(-12f, 0f, -30f), PNJType.Interactable, new List<int>(), 50f, new Item(s_assets.Get("Water"), 3));
            Pnj("Beggar", new Vector3(-24f, 0f, -30f), PNJType.Interactable, new List<int>(), 0f);
            PNJManager walker = Pnj("Walker", new Vector3(-30f, 0f, -30f), PNJType.Useless, new List<int>(), 0f);
            walker.canWalk = true;
            // The first waypoint is the walker's own spawn point, so it starts on its path.
            walker.wayPointList = new List<Vector3> { new Vector3(-30f, 0f, -30f), new Vector3(-30f, 0f, -20f) };
            // Les objectifs de la quête du sage : les potions portées, le gardien vaincu, la zone devant la pyramide
            QuestInfo remedy = s_assets.Quests[0];
            // GameObject.Find needs the exact name Pnj gave the elder and returns the first active
            // match, so names must stay unique.
            Add<QuestPhysicalObjective>(GameObject.Find("Elder"), ("objectiveType", QuestObjectiveType.GetItem), ("item", new Item(s_assets.Get("Potion"), 3)),
                ("targetQuest", remedy), ("objectiveIndex", 0));
            GameObject zone = Obj("PyramidZone", null, new Vector3(0f, 2f, 90f));
            Box(zone, Vector3.zero, new Vector3(20f, 4f, 4f), true);
            Add<QuestPhysicalObjective>(zone, ("objectiveType", QuestObjectiveType.GoToZone), ("targetQuest", remedy), ("objectiveIndex", 2));
            GameObject questDoor = Interactable("PyramidDoor", new Vector3(-20f, 0f, 60f), typeof(Animator));
            Add<DoorWithQuest>(questDoor, ("questNeeded", remedy));

            GameObject checkPoint = Obj("CheckPoint", null, new Vector3(0f, 2f, -25f));
            Box(checkPoint, Vector3.zero, new Vector3(4f, 4f, 4f), true);
            checkPoint.AddComponent<CheckPoint>();
            GameObject autoSave = Obj("AutoSave", null, new Vector3(0f, 2f, -15f));
            Box(autoSave, Vector3.zero, new Vector3(10f, 4f, 4f), true);
            autoSave.AddComponent<AutoSave>();

            GameObject fountain = Interactable("Fountain", new Vector3(-12f, 0f, -20f), typeof(MeshRenderer));
            Obj("Water", fountain.transform, typeof(ParticleSystem));
            Obj("Sound", fountain.transform, typeof(AudioSource));
            Add<Fontaine>(fountain, ("IfAllFountain", true));
            Add<CameraFocusPoint>(fountain, ("maxRange", 15f), ("minRange", 1f));

            GameObject chest = Interactable("ChestStone", new Vector3(12f, 0f, -20f), typeof(Animator));
            Obj("Sound", chest.transform, typeof(AudioSource));
            Add<Inventory>(chest, ("m_items", new List<Item> { new Item(s_assets.Get("Water"), 2), new Item(s_assets.Get("Scarab"), 1) }),
                ("m_money", 30f), ("m_WeightMax", 100f));
            Add<Chest>(chest, ("dropDelay", 1f));

            // Un objet tombé au sol, comme Inventory en lâche
            GameObject potion = Object.Instantiate(ItemManager.Instance.ItemObject, new Vector3(4f, 0.5f, -20f), Quaternion.identity);
            potion.GetComponent<ItemObject>().data = s_assets.Get("Potion");

            // Only this key (KR3) is passed to DoorWithKey; the "Key(Clone)" object below is
            // linked to no door here.
            GameObject key = Interactable("KR3", new Vector3(20f, 0f, -10f));
            key.AddComponent<GiveKey>();
            Interactable("Key(Clone)", new Vector3(-20f, 0f, -5f)).AddComponent<GiveKey>();
            GameObject keyDoor = Obj("KeyDoor", null, new Vector3(30f, 0f, 0f), typeof(Animator));
            GameObject doorLock = Interactable("Serrure", new Vector3(30f, 0f, 0f), typeof(Animator));
            // The lock is spawned at the door's position before parenting, so its local position
            // ends up zero.
            doorLock.transform.SetParent(keyDoor.transform);
            GameObject unlocked = Obj("Unlocked", doorLock.transform);
            // Unlocked starts disabled.
            unlocked.SetActive(false);
            Obj("OpenSound", doorLock.transform, typeof(AudioSource));
            Obj("LockSound", doorLock.transform, typeof(AudioSource));
            Add<DoorWithKey>(doorLock, ("Key", key));

            GameObject leverDoor = Obj("LeverDoor", null, new Vector3(-30f, 0f, 0f), typeof(Animator), typeof(Door));
            GameObject lever = Interactable("LeverWall", new Vector3(-25f, 0f, -5f), typeof(Animator));
            Obj("Sound", lever.transform, typeof(AudioSource));
            // The Animator comes from the typeof(Animator) given to Obj for the door, so
            // GetComponent never returns null here.
            Add<Lever>(lever, ("Door", new List<Animator> { leverDoor.GetComponent<Animator>() }));

            Fighter("Guardian", new Vector3(0f, 0f, 20f), s_assets.Fighter, new List<Vector3> { new Vector3(-6f, 0f, 20f), new Vector3(6f, 0f, 20f) },
                new Item(s_assets.Get("Potion"), 1));
            // Same exact-name lookup as the elder: renaming the Guardian in Fighter breaks the
            // KillEnemy objective.
            Add<QuestPhysicalObjective>(GameObject.Find("Guardian"), ("objectiveType", QuestObjectiveType.KillEnemy), ("targetQuest", remedy),
                ("objectiveIndex", 1));
            Fighter("Sentinel", new Vector3(4f, 0f, 28f), s_assets.Fighter, new List<Vector3> { new Vector3(4f, 0f, 28f) });

            Add<Spell_Add>(Interactable("Spell_Breath", new Vector3(0f, 0f, -36f)), ("explosiveBreath", true), ("notifyImage", new Sprite { name = "Breath" }));
            GameObject flames = Obj("FlameThrower", null, new Vector3(20f, 0f, -30f), typeof(FlameThrower));
            Box(flames, new Vector3(0f, 1f, 0f), new Vector3(2f, 2f, 4f), true);
            GameObject torch = Obj("Torch", null, new Vector3(0f, 0f, -34f), typeof(TorcheFireball));
            Box(torch, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), true);
            Obj("Flame", torch.transform).SetActive(false);

            // Each target name goes to LoadSceneTrigger as loadSceneName.
            Way("ToPyramid", new Vector3(0f, 2f, 100f), "Pyramide");
            Way("ToDonjon", new Vector3(-60f, 2f, 0f), "Donjon2");
            Way("ToVolcano", new Vector3(60f, 2f, 0f), "Volcano");
            Way("ToTemple", new Vector3(60f, 2f, 60f), "Temple");
        }

        // Le donjon : un ennemi de chaque sorte, chacun hors de vue des autres, et le géant qui garde une part de la clé du boss
        private static void Donjon2()
        {
            MainCamera(new Vector3(0f, 3f, -46f));
            Ground("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(300f, 1f, 300f));
            Archer("Archer", new Vector3(-40f, 0f, 0f), new List<Vector3> { new Vector3(-40f, 0f, 0f), new Vector3(-40f, 0f, 6f) });
            Blop("Blop", new Vector3(40f, 0f, 0f));
            Still<Gardian>("Gardian", new Vector3(-40f, 0f, 40f), s_assets.Gardian);
            Still<ScareCrow>("ScareCrow", new Vector3(0f, 0f, 0f), s_assets.ScareCrow);
            Still<Tower>("Tower", new Vector3(40f, 0f, 40f), s_assets.Tower);
            Boss("Boss", new Vector3(80f, 0f, 80f));
            GameObject giant = Fighter("Giant", new Vector3(-40f, 0f, 80f), s_assets.Giant, new List<Vector3>()).gameObject;
            GameObject headPart = Interactable("KeyBoss_Head", Vector3.zero);
            Add<GiveKeyBoss>(headPart, ("Key", "KeyBoss_Head"), ("nbFragment", 1), ("haveToSave", true));
            // The prefab made from the head fragment goes to Miniboss as Key3.
            Add<Miniboss>(giant, ("Key3", EngineHost.MakePrefab(headPart)));
            Way("ToVillage", new Vector3(-60f, 2f, -40f), "Village");
        }

        // Le volcan : le boss des totems ; ses boules de feu tombent du ciel, son onde de choc part de lui
        private static void Volcano()
        {
            MainCamera(new Vector3(0f, 3f, -26f));
            Ground("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(300f, 1f, 300f));
            GameObject fireball = Obj("BossFireball", null);
            GameObject fall = Obj("Fall", fireball.transform, typeof(bossFireball));
            fall.AddComponent<SphereCollider>().isTrigger = true;
            Obj("Shadow", Obj("Mark", fireball.transform).transform, typeof(BossFireballScale));
            GameObject shockWave = Obj("ShockWave", null);
            GameObject wave = Obj("Wave", shockWave.transform, typeof(ShockWave));
            SphereCollider ring = wave.AddComponent<SphereCollider>();
            ring.isTrigger = true;
            // A radius of 25 matches circleExternRayon below.
            ring.radius = 25f;
            GameObject boss = Obj("BossVolcan", null, new Vector3(0f, 0f, 30f), typeof(BossVolcan));
            // The list is filled before the totem loop adds totem1 to totem6, then set on the boss
            // in one call.
            List<(string, object)> fields = new List<(string, object)> { ("isAwake", true), ("ShockWaveGo", EngineHost.MakePrefab(shockWave)),
                ("Fireball", EngineHost.MakePrefab(fireball)), ("flammefireRainRayon", 1f), ("circleInternRayon", 5f), ("circleExternRayon", 25f) };
            for (int i = 0; i < 6; i++)
            {
                // Six steps of π/3 place the totems 60° apart, 12 units around the boss at (0, 0,
                // 30); for i = 1 the angle is about 1.047, giving x ≈ 10.39 and z = 36.
                float angle = i * Mathf.PI / 3f;
                GameObject totem = Obj("Totem" + (i + 1), null, new Vector3(Mathf.Sin(angle) * 12f, 0f, 30f + Mathf.Cos(angle) * 12f), typeof(Totems));
                Box(totem, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f), true);
                Obj("Flame", totem.transform).SetActive(false);
                fields.Add(("totem" + (i + 1), totem.GetComponent<Totems>()));
            }
            Set(boss.GetComponent<BossVolcan>(), fields.ToArray());
            // La lave : y tomber fige le joueur sous la caméra de la chute
            GameObject lava = Obj("Lava", null, new Vector3(-20f, 0f, -10f));
            Box(lava, new Vector3(0f, 0.5f, 0f), new Vector3(4f, 1f, 4f), true);
            Add<Lava>(lava, ("camera", Obj("LavaCamera", null, typeof(Cinemachine.CinemachineVirtualCamera))));
            Way("ToVillage", new Vector3(-40f, 2f, -20f), "Village");
        }

        // Un passage vers une autre scène
        private static void Way(string _name, Vector3 _position, string _scene)
        {
            GameObject way = Obj(_name, null, _position);
            // Same 10×4×4 volume as the AutoSave zone.
            Box(way, Vector3.zero, new Vector3(10f, 4f, 4f), true);
            Add<LoadSceneTrigger>(way, ("loadSceneName", _scene));
        }

        private static void Pyramide()
        {
            MainCamera(new Vector3(0f, 3f, -46f));
            Ground("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(300f, 1f, 300f));
            // Le sort gardé par le boss : Spell_Ball montre la boule de feu (Spell_Add) quand son second enfant meurt
            GameObject spell = Interactable("Spell_Fireball", new Vector3(0f, 0f, 30f));
            Add<Spell_Add>(spell, ("fireBall", true), ("notifyImage", new Sprite { name = "Fireball" }));
            spell.SetActive(false);
            GameObject guarded = Obj("SpellBall", null, new Vector3(0f, 0f, 30f));
            // The light is created first so it is the first child; the boss added next is the
            // second child that Spell_Ball watches.
            Add<Light>(Obj("VolumetricLight", guarded.transform), ("spotAngle", 30f));
            EarthBoss(new Vector3(0f, 0f, 40f), new List<Vector3> { new Vector3(-20f, 0f, 40f), new Vector3(20f, 0f, 40f) }).transform.SetParent(guarded.transform);
            // GetComponentInChildren finds VolumetricLight first because it is the first child.
            Add<Spell_Ball>(guarded, ("Spell_Add", spell), ("VolumetricLight", guarded.GetComponentInChildren<Light>()));
            // Les murs de l'arène, contre lesquels la charge du boss l'étourdit
            foreach ((string name, Vector3 center, Vector3 size) in new[] { ("WallNorth", new Vector3(0f, 2f, 65f), new Vector3(60f, 4f, 1f)),
                ("WallSouth", new Vector3(0f, 2f, 20f), new Vector3(60f, 4f, 1f)), ("WallWest", new Vector3(-30f, 2f, 42f), new Vector3(1f, 4f, 45f)),
                ("WallEast", new Vector3(30f, 2f, 42f), new Vector3(1f, 4f, 45f)) })
            {
                GameObject wall = Obj(name, null, center);
                // LayerMask.NameToLayer returns -1 for an unknown name, so the layer must exist in
                // the project.
                wall.layer = LayerMask.NameToLayer("IgnoreCamera");
                Box(wall, Vector3.zero, size);
            }
            GameObject portal = Interactable("Portal", new Vector3(0f, 0f, -50f));
            Add<Portal>(portal, ("sceneName", "Village"));
            Way("ToVillage", new Vector3(-40f, 2f, -40f), "Village");
        }

        // Un objet du calque Interactable, à portée de la zone d'interaction du joueur
        private static GameObject Interactable(string _name, Vector3 _position, params System.Type[] _components)
        {
            GameObject go = Obj(_name, null, _position, _components);
            // Like the walls, this needs an "Interactable" layer in the project; an unknown name
            // gives -1.
            go.layer = LayerMask.NameToLayer("Interactable");
            // The box is lifted by 1 and 2 high, so it spans from the ground to 2 units up.
            Box(go, new Vector3(0f, 1f, 0f), new Vector3(1.5f, 2f, 1.5f));
            return go;
        }
    }
}
