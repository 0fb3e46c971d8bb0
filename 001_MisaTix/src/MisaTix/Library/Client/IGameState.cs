/*
 * Exposes the client game state as read-only properties plus the Do* requests, CanBuyShip and
 * GetNextReply. GameState implements it, and its login and location handlers, Send and Connection
 * stay off this view, so code holding only the interface can read state and issue requests but
 * cannot feed updates in or change the connection.
 */
using MisaTix.Library.Client.Settings;
using MisaTix.Library.Entities;
using MisaTix.Library.Items;

namespace MisaTix.Library.Client
{
    public interface IGameState
    {
        /// <summary>
        /// Events reach the UI through this object; the setter exists only on GameState.
        /// </summary>
        IUserInterface UI { get; }
        AccountSettings MySettings { get; }
        bool IsLoggedIn { get; }
        ClientPlayer MyPlayer { get; }
        Ship MyShip { get; }
        Sector MyLoc { get; }
        LocalEntities Local { get; }
        CourseController Course { get; }
        GalaxyMap Map { get; }
        Registry<ClientPlayer> Players { get; }
        Registry<ClientCorporation> Corporations { get; }
        Registry<ClientAlliance> Alliances { get; }
        Registry<ClientAuction> Auctions { get; }
        EntityRegistry Entities { get; }
        ClientBank Bank { get; }
        ClientBuyables Buyables { get; }
        OwnedShips Ships { get; }
        Countdown AttackCooldown { get; }
        Countdown MoveCooldown { get; }
        Countdown HarvestCooldown { get; }
        Countdown RepairCooldown { get; }
        Countdown EarthJumpTime { get; }
        /// <summary>
        /// The target of the latest attack request, kept even if the request was never sent.
        /// </summary>
        CombatEntity MyAttackTarget { get; }
        CombatEntity MyFollowTarget { get; }

        void DoAttack(CombatEntity target);
        void DoFollow(CombatEntity target);
        void DoRepair(PlayerCombatEntity target);
        void DoRepairWith(StarPort starPort);
        void DoBuyShip(ShipClass shipClass, CurrencyType currency);
        void DoSwapShips(ShipClass shipClass, int slot);
        void DoChat(string message, ChatType type);
        void DoPrivateChat(string message, string receiver);
        /// <summary>
        /// Both overloads use one opcode: this one sends a resource with a zero amount, the other a
        /// -1 resource with a BlackDollar sum.
        /// </summary>
        void DoDevelopment(PlayerCombatEntity target, ResourceType resource);
        void DoDevelopment(PlayerCombatEntity target, int blackDollars);
        void DoItemEngineer(EngineeringType type, EquipmentItem item);
        void DoItemEquip(EquipmentItem item);
        void DoItemUnequip(EquipmentItem item);
        void DoItemToBank(EquipmentItem item);
        void DoItemFromBank(EquipmentItem item);
        void DoItemToGarrison(EquipmentItem item);
        void DoItemFromGarrison(EquipmentItem item);
        void DoItemJettison(EquipmentItem item);
        void DoItemSell(StarPort starPort, EquipmentItem item);
        void DoAuctionCreate(EquipmentItem item, int bid, int buyout);
        void DoPurchase(PurchaseItem item);
        void DoResearch(TechnologyType tech);
        void DoResourcesBuy(int organics, int gas, int metals, int radioactives, int darkMatter);
        void DoResourcesSell(int organics, int gas, int metals, int radioactives, int darkMatter);
        void DoResourcesJettison(int organics, int gas, int metals, int radioactives, int darkMatter);
        void DoResourcesSellAll();
        void DoResourcesSellAllExceptMetals();
        bool CanBuyShip(ShipClass shipClass, CurrencyType currency);
        /// <summary>
        /// Gives the next private-message prefix in a wrap-around cycle, or null when no one has
        /// sent a private message yet.
        /// </summary>
        string GetNextReply();
    }
}
