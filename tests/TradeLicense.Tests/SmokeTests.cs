using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace TradeLicense.Tests
{
    [Collection("app")]
    public class SmokeTests
    {
        private readonly AppFixture m_app;
        public SmokeTests(AppFixture app) { m_app = app; }

        [Fact]
        public async Task DefaultPageAnswers200()
        {
            using (var client = new HttpClient())
            using (HttpResponseMessage r = await client.GetAsync(m_app.BaseUrl + "/Default.aspx"))
                Assert.Equal(200, (int)r.StatusCode);
        }
    }
}
