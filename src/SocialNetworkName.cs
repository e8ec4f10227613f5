/// <summary>
/// A social network the player can connect. Each network has the names its callers use: FaceBook
/// and FB are Facebook, VK and Vkontakte are Vk.
/// </summary>
public enum SocialNetworkName
{
    Vk = 1,
    VK = Vk,
    Vkontakte = Vk,
    Facebook = 2,
    FaceBook = Facebook,
    FB = Facebook,
    GameCenter = 3,
    GooglePlay = 4,
    LM = 5
}
