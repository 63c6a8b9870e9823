using System.Collections.Generic;

namespace Zennenex.Reporting.Base.Model
{
    public class Branch
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }

    /// <summary>
    /// Result of a sign-in: whether it was let in, why not, and the branches the user may choose.
    /// </summary>
    public class AuthenticateResultModel
    {
        public bool IsAuthenticate { get; set; }

        public string Description { get; set; }

        public List<Branch> Branches { get; set; }

        public AuthenticateResultModel()
        {
            Branches = new List<Branch>();
        }
    }
}
