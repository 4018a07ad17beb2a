/*
 * Screen placements for a banner ad: custom, top or bottom.
 */
namespace AudienceNetwork
{
    public enum AdPosition
    {
        CUSTOM,
        TOP,
        BOTTOM
    };
}
