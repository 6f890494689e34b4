/// <summary>
/// Holds the chip bag's remaining seconds next to its maximum remaining seconds.
/// </summary>
internal class ChipBagTimeRemainingAPIResponse : APIResponse
{
    public int remainSecond;
    public int maxRemainSecond;
}
