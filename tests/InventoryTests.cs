/*
 * Tests for the player's inventory, its menu view, trading and chests act on the player's
 * Inventory component through Bag and through game commands. They then check quantities, money,
 * health and the screen text. The village start gives 20 tuil, an equipped Khopesh and Aegis, and
 * two potions, and the expected numbers build on that.
 */
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J12-J14 : l'inventaire et son interface, le commerce, le coffre
    /// </summary>
    public class InventoryTests : WorldTest
    {
        /// <summary>
        /// Fetched from the player on each access.
        /// </summary>
        private static Inventory Bag
        {
            get { return PlayerManager.Instance.GetComponent<Inventory>(); }
        }

        [Fact]
        public void GroundItemIsTakenThenTheListUsesAndDropsIt()
        {
            // Taking the ground potion raises the count from 2 to 3 and removes the object.
            ToVillage("goto ItemObject(Clone)", "press Interact", "frames 2");
            Assert.Equal(3, Bag.getItemByName("Potion").quantity);
            Assert.Null(GameObject.Find("ItemObject(Clone)"));

            // Health is lowered to 50 so that the potion's 30 points show. Clicking the potion
            // uses one, leaving 2 and health at 80.
            PlayerManager.Instance.Info.Health = 50;
            Assert.Contains("items: Khopesh (equipped) | Aegis (equipped) | Potion\n", Play("press Menu", "frames 2"));
            Assert.Contains("selected: Gives back 30 health points. | Value : 10 Weight : 0.5 Quantity : 2", Play("click Potion", "frames 2"));
            Assert.Equal(80, PlayerManager.Instance.Info.Health);

            // Delete drops one potion back on the ground as a new ItemObject(Clone), leaving 1 in
            // the bag.
            Play("press Delete", "frames 2");
            Assert.Equal(1, Bag.getItemByName("Potion").quantity);
            Assert.Equal("Potion", GameObject.Find("ItemObject(Clone)").GetComponent<ItemObject>().data.name);
            // After Menu is pressed again and 61 seconds pass, the dropped item is gone.
            Play("press Menu", "seconds 61");
            Assert.Null(GameObject.Find("ItemObject(Clone)"));

            // La liste vidée pendant qu'elle est ouverte se rouvre vide
            Play("press Menu", "frames 2");
            // Emptying the bag while the list is open and marking the display dirty must still
            // give an empty list after closing and reopening.
            Bag.DropAllItemOnGround(Vector3.up, Vector3.zero);
            Bag.DisplayIsDirty = true;
            Assert.Contains("open: INVENTORY\n  items: \n", Play("frames 2", "press Menu", "press Menu", "frames 2"));
        }

        [Fact]
        public void ItemPlacedInTheSceneWaitsItsLifeTime()
        {
            ToVillage();
            // The item is built with its data and a 60-second life set by name. Unity's null check
            // would fail if it had been destroyed within the two frames.
            ItemObject placed = EngineHost.Build(() => Build.Add<ItemObject>(new GameObject("Placed", typeof(MeshFilter), typeof(MeshCollider)),
                ("m_data", Scenes.Assets.Get("Potion")), ("maxLifeTime", 60f)));
            Play("frames 2");
            Assert.True(placed != null);
        }

        [Fact]
        public void TheLastSwordAndShieldStayAndEquippingMovesTheMark()
        {
            ToVillage();
            // Removing the only sword is refused with a notification, and dropping the item at
            // index 1 keeps the only Aegis.
            Assert.False(Bag.SubItem("Khopesh", 1));
            Assert.Contains("notification: You can't sell your last sword.", Play("frames 1"));
            Bag.DropItemOnground(1, Vector3.zero, Vector3.zero);
            Assert.Equal(1, Bag.getItemByName("Aegis").quantity);

            Bag.AddItem("Sabre", 1);
            // Using the Sabre equips it in the Khopesh's place, with damage 15 and attack speed
            // 1.2. The Khopesh can then be removed.
            Assert.True(Bag.UseItem("Sabre", PlayerManager.Instance.gameObject));
            Assert.True(Bag.getItemByName("Sabre").Equiped);
            Assert.False(Bag.getItemByName("Khopesh").Equiped);
            Assert.Equal(15, PlayerManager.Instance.GetComponentInChildren<AttackerControler>().damage);
            Assert.Equal(1.2f, PlayerManager.Instance.Animator.GetFloat("attackSpeed"));
            Assert.True(Bag.SubItem("Khopesh", 1));
        }

        [Fact]
        public void SortsOrderByPriceQuantityAndName()
        {
            ToVillage();
            // Adding 5 Water raises the fill rate without making the bag full.
            float rate = Bag.InventoryRate();
            Bag.AddItem("Water", 5);
            Assert.True(Bag.InventoryRate() > rate);
            Assert.False(Bag.InventoryFull());
            Assert.True(Bag.getItemByName("Potion").data.IsSellable());
            // Potions can be sold; the Scarab cannot.
            Assert.False(Scenes.Assets.Get("Scarab").IsSellable());
            Bag.SortInventoryByPrice();
            Assert.Equal("Water", Bag[0].Name);
            // The quantity sort is ascending: Water, with 5, ends last at index 3 of the four
            // items.
            Bag.SortInventoryByQuantity();
            Assert.Equal("Water", Bag[3].Name);
            Bag.SortInventoryByName();
            // The name sort puts Aegis first.
            Assert.Equal("Aegis", Bag[0].Name);
        }

        [Fact]
        public void MoneyChangesAreNotified()
        {
            ToVillage();
            // 20 + 15 = 35 tuil, then 35 - 5 = 30, and each change is notified.
            Bag.Money += 15;
            Assert.Contains("notification: You've earned 15 tuil. You now have 35 tuil", Play("frames 1"));
            Bag.Money -= 5;
            Assert.Contains("notification: You've lost 5 tuil. You now have 30 tuil", Play("frames 1"));
        }

        [Fact]
        public void ViewZoomsWithButtonsAndWheelAndTurnsWithTheStick()
        {
            ToVillage("press Menu", "frames 2");
            Transform view = GameObject.Find("3DViewObject").transform;
            Play("click ZoomMore");
            Assert.Equal(110f, view.localScale.x, 3);
            Play("scroll -10");
            Assert.Equal(95f, view.localScale.x, 3);

            Play("hold joystick button 0", "axis CameraHorizontal 1", "frames 5");
            Assert.NotEqual(Quaternion.identity, view.rotation);
        }

        [Fact]
        public void TraderSellsWithinStockAndMoneyAndBuys()
        {
            // The trader has 30 tuil, 3 potions and one sabre; the player has 20 tuil.
            string trade = ToVillage("goto Trader", "press Interact", "seconds 3", "click Next", "seconds 3", "click Let's trade", "frames 2");
            Assert.Contains("Trader 30 tuil: Potion 3 10 | Sabre 1 60\n  you 20 tuil: Khopesh 1 40 | Aegis 1 30 | Potion 2 10", trade);

            // One Sabre costs 60, more than the player's 20, so the purchase is refused.
            Assert.Contains("box: Sabre | 1 | 1 available. | Buy 1 for 60 tuil (60/u)", Play("click Sabre", "click More"));
            Assert.Contains("notification: You don't have enought money.", Play("click Buy", "frames 1"));

            // Two potions at 10 cost 20. The player ends with 0 tuil and 4 potions, and the trader
            // with 50 tuil and 1 potion.
            Play("click PNJInventory/Potion", "click More", "frames 1");
            Assert.Contains("box: Potion | 2 | 3 available. | Buy 2 for 20 tuil (10/u)", Play());
            Assert.Contains("Trader 50 tuil: Potion 1 10 | Sabre 1 60\n  you 0 tuil: Khopesh 1 40 | Aegis 1 30 | Potion 4 10", Play("click Buy", "frames 1"));
        }

        [Fact]
        public void SellingAboveTheTraderMoneyIsRefused()
        {
            ToVillage("goto Trader", "press Interact", "seconds 3", "click Next", "seconds 3", "click Let's trade", "frames 2");
            Play("click Khopesh", "frames 1");
            // The Khopesh is worth 40 and the trader holds only 30, so the sale is refused and the
            // player keeps 20 tuil.
            Assert.Contains("notification: The merchant don't have enought money.", Play("click Sell", "frames 1"));
            Assert.Equal(20f, Bag.Money);
        }

        [Fact]
        public void ChestOpensDropsItsItemsAndGivesItsMoney()
        {
            ToVillage("goto ChestStone", "press Interact");
            // Interacting sets the chest's Open flag, and after 2 seconds the text shows 50 gold.
            Assert.True(GameObject.Find("ChestStone").GetComponent<Animator>().GetBool("Open"));
            Assert.Contains("gold 50", Play("seconds 2"));
            // The count covers every ItemObject in the scene, including the potion already lying
            // in the village.
            Assert.Equal(4, Object.FindObjectsOfType<ItemObject>().Length);
        }
    }
}
