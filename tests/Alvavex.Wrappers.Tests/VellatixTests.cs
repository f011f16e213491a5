using Xunit;

namespace Alvavex.Wrappers.Tests
{
    public class VellatixTests
    {
        /// <summary>
        /// The login check of the letter client's settings window (App.CheckLogin) runs this job;
        /// the sign-in service is not here, so the login is refused with a reason.
        /// </summary>
        [Fact]
        public void LoginIsRefusedWithAnErrorMessage()
        {
            using (var job = new VellatixJob())
            {
                job.SetProperty(VellatixProperties.Operation, VellatixOperations.Login);
                job.SetProperty(VellatixProperties.BaseURL, "http://localhost:8781/");
                job.SetProperty(VellatixProperties.Username, "erika");
                job.SetProperty(VellatixProperties.Password, "secret");

                Assert.NotEqual(0u, job.ExecuteNoThrow());
                Assert.NotEmpty(job.GetProperty(VellatixProperties.ErrorMessage));
            }
        }
    }
}
