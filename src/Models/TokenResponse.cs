/*
 * Carries a token string together with a user name.
 */
namespace MarketDataService.Models
{
    public class TokenResponse
    {
        public string Token { get; set; }

        public string UserName { get; set; }




    }
}
