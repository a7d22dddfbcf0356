// Stand-in for the Google Mobile Ads SDK, an ad service that is not rebuilt here: it only gives the
// namespace that GoogleMobileAdsDemoHandler names in a using directive.
namespace GoogleMobileAds.Common
{
}
