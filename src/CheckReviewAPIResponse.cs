/// <summary>
/// Holds a review-check reply made up of a single integer rating flag.
/// </summary>
internal class CheckReviewAPIResponse : APIResponse
{
    public int isRating;
}
