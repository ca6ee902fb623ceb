/*
 * Six gift package values; None is 0 and the rest follow as 1 to 5.
 */
namespace MyScripts.GameCore
{
    public enum GiftPackageType
    {
        None,
        gift_candy,
        gift_toy,
        gift_clothes,
        gift_flowers,
        notGift
    }
}
