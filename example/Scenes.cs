using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Construit le contenu de chaque scène quand le moteur la charge, comme ses fichiers de scène et de prefab
    /// </summary>
    public static partial class Scenes
    {
        private static Assets s_assets;

        // Les assets du projet (objets, quêtes, ennemis, états)
        public static Assets Assets
        {
            get { return s_assets; }
        }

        // Le moteur charge la première scène du jeu ; chaque scène chargée est construite ici
        public static void Start()
        {
            s_assets = new Assets();
            SceneManager.sceneLoaded += (_scene, _mode) => EngineHost.Build(() => Load(_scene.name));
            SceneManager.LoadSceneAsync(LoadSceneManager.LobbyScene);
            EngineHost.Step(2);
        }

        private static void Load(string _scene)
        {
            switch (_scene)
            {
                case LoadSceneManager.LobbyScene:
                    StartMenu();
                    break;
                case LoadSceneManager.StartScene:
                    IntroScene();
                    break;
                case "Village":
                    Village();
                    break;
                case "Pyramide":
                    Pyramide();
                    break;
                case "Donjon2":
                    Donjon2();
                    break;
                case "Volcano":
                    Volcano();
                    break;
                case "Temple":
                    Temple();
                    break;
                case "OutroScene":
                    MainCamera(new Vector3(0f, 3f, -6f));
                    Label("TheEnd", Obj("Credits", null, typeof(RectTransform)).transform, "The end");
                    break;
            }
        }

        // L'arrivée du village : le rôdeur qui vient parler et le passage vers le village
        private static void IntroScene()
        {
            MainCamera(new Vector3(0f, 3f, -6f));
            Ground("Ground", new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f));
            PNJManager stalker = Pnj("Stalker", new Vector3(20f, 0f, 20f), PNJType.Stalker, new List<int> { 2 }, 0f);
            SphereCollider zone = stalker.gameObject.AddComponent<SphereCollider>();
            zone.isTrigger = true;
            zone.radius = 8f;

            Way("ToVillage", new Vector3(0f, 2f, 60f), "Village");
        }

        // Un habitant : son animator, son agent, son inventaire et les textes qu'il dit
        private static PNJManager Pnj(string _name, Vector3 _position, PNJType _type, List<int> _phrases, float _money, params Item[] _items)
        {
            GameObject go = Obj(_name, null, _position, typeof(Animator));
            Box(go, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
            PNJManager pnj = Add<PNJManager>(go, ("type", _type), ("phrasesIndexes", _phrases), ("wayPointList", new List<Vector3>()));
            Set(go.GetComponent<Inventory>(), ("m_items", new List<Item>(_items)), ("m_money", _money), ("m_WeightMax", 100f));
            return pnj;
        }
    }
}
