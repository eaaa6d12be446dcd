// Stand-in for Google Mobile Ads' AdRequest: an empty request made by its Builder.
namespace GoogleMobileAds.Api;

public class AdRequest
{
    private AdRequest() { }
    public class Builder
    {
        public AdRequest Build() => new AdRequest();
    }
}
