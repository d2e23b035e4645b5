/// <summary>
/// Identifiers of game sound effects, grouped by region into basic interface sounds, character
/// footsteps, interactive objects, dressing steps, character gags and others, with None as an empty
/// value. Every member has an explicit integer, and the numbers are neither contiguous nor ordered
/// within regions.
/// </summary>
public enum Sound
{
    #region None

    /// <summary>
    /// Set to -1 so it stays apart from every real sound, all of which are zero or above.
    /// </summary>
    None = -1,

    #endregion
    
    #region Basic Sounds

    /// <summary>
    /// Renumbering any member changes which sound an integer already cast to or stored as Sound
    /// refers to.
    /// </summary>
    ButtonTap = 0,
    MarkerTap = 1,

    PopupShow = 2,
    PopupHide = 3,

    Victory = 4,

    #endregion
    
    #region Characters Sounds

    #region Footsteps

    KeshaRun = 10,
    TuchaRun = 11,
    FoxRun = 12,

    #endregion

    #region Other

    LeafShaking = 13,
    CharacterChange = 15,

    #endregion
    
    #endregion

    #region Interactive Objects

    SnowShak = 20,
    PackShak = 21,
    LeafShak = 22,

    PlastMove = 30,
    PlastDone = 32,
    ShapTap = 33,

    FishAppear = 40,
    FishHide = 41,
    FishChew = 42,
    HeartLose = 43,

    PetAppear = 50,
    PetHide = 51,
    PetPhoto = 52,

    PieceGet = 60,
    PieceLose = 61,
    PieceIncert = 62,
    
    #endregion

    #region Process Of Dressing

    ClothesBarAppear = 70,
    ClothesBarHid = 71,

    ButtonFasten = 72,
    RivetFasten = 73,
    VelcroFasten = 74,
    ZipperFasten = 75,
    LaceFasten = 76,

    EndFasten = 77,
    
    #endregion

    #region Gags

    #region Home

    KeshaHome = 80,
    TuchaHome = 81,
    FoxHome = 82,

    #endregion

    #region Kesha Gag

    GagKeshaGong = 83,
    GagKeshaMonster = 84,

    /// <summary>
    /// Dance members take 109 and 112, numbers past the rest of this region, so value order does
    /// not follow declaration order.
    /// </summary>
    GagKeshaDanceStart = 109,
    GagKeshaDanceLoop = 112,

    GagKeshaTeeterStart = 85,
    GagKeshaTeeter = 86,
    GagKeshaTeeterEnd = 87,

    GagKeshaTree = 88,
    GagKeshaScene = 89,
    GagKeshaSlide = 90,
    
    GagKeshaPlastic = 91,
    
    #endregion

    #region Tucha Gag

    GagTuchaGong = 92,
    GagTuchaMonster = 93,

    GagTuchaDanceStart = 113,
    GagTuchaDanceLoop = 115,

    GagTuchaTeeterStart = 94,
    GagTuchaTeeter = 95,
    GagTuchaTeeterEnd = 96,

    GagTuchaTree = 97,
    GagTuchaScene = 98,
    GagTuchaSlide = 99,
    
    GagTuchaPlastic = 117,

    #endregion

    #region Fox Gag

    GagFoxGong = 100,
    GagFoxMonster = 101,

    GagFoxDanceStart = 114,
    GagFoxDanceLoop = 116,

    GagFoxTeeterStart = 102,
    GagFoxTeeter = 103,
    GagFoxTeeterEnd = 104,

    GagFoxTree = 105,
    GagFoxScene = 106,

    GagFoxCarousel = 107,
    GagFoxCarouselEnd = 108,
    
    GagFoxPlastic = 118,

    #endregion

    /// <summary>
    /// These idle sounds take 110 and 111, between the dance numbers of the gag regions.
    /// </summary>
    KeshaIdle1 = 110,
    KeshaIdle3 = 111,

    #endregion

    #region Others

    InteractiveObject = 201,
    InteractiveWateringCan = 202,
    InteractiveBox = 203,
    InteractiveCarrot = 204,
    InteractiveStones = 205,
    InteractiveBall = 206,
    InteractiveCarousel = 207,
    InteractiveUmbrella = 208,
    InteractiveReed = 209,
    InteractivePhoto = 210,
    
    InteractivePlastic = 211,
    InteractivePlasticShapeCrash = 212,
    
    /// <summary>
    /// GagFoxDance sits in this region at 214, apart from the other fox gag sounds.
    /// </summary>
    GagFoxDance = 214,
    
    GagTsypaIdle =  216,
    GagTsypaJump =  217,
    GagTsypaRun  =  218,
    
    IdleKesha1 = 219,
    
    BallonFlight = 220,
    BallonDoor = 221,
    
    WinBang = 222
    #endregion

}
