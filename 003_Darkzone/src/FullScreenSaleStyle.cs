/// <summary>
/// Sale screen styles with explicit values. Normal is 0, values 1 and 2 are skipped, and the rest
/// run without gaps from 3 to 27, so a member appended without a value would take 28.
/// </summary>
public enum FullScreenSaleStyle {
    Normal = 0,
    Trickle = 3,
    MechUnit = 4, 
    BlackFriday = 5,
    Mega = 6,
    PrototypeUnit = 7,
    HeavyMechUnit = 8,
    SquadronSale = 9,
    AdvancedPrototypeSale = 10,
    NonConverterSale = 11,
    AlienInfiltratorSale = 12,
    AlienBattleDiscSale = 13,
    Discounted = 14,
    Halloween = 15,
    Christmas = 16,
    BoxingDay = 17,
    HeroEquipment = 18,
    RoverUnit = 19, 
    CannonUnit = 20, 
    CovertAgentUnit = 21, 
    CovertAgentUnitDiscount = 22, 
    BehemothUnit = 23, 
    HornetUnit = 24, 
    ScorpionUnit = 25, 
    FireflyUnit = 26,
    FalconUnit = 27,
}
