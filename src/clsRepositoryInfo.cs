namespace iValidator.Core
{
    /// <summary>
    /// One Informatica repository: its database for listing objects, and the pmrep settings and
    /// credentials for exporting them. An item of frmObjectDialog's repository list.
    /// </summary>
    public class clsRepositoryInfo
    {
        public string Name { get; set; }
        public string DbConnection { get; set; }
        public string DbSchema { get; set; }
        public string PmRepExe { get; set; }
        public string Domain { get; set; }
        public string RepositoryService { get; set; }
        public string InfaDomainsFile { get; set; }
        public string DefaultSecurityDomain { get; set; }

        // Read before anything sets them, so they start empty rather than null.
        public string SecurityDomain { get; set; } = string.Empty;
        public string UserId { get; set; } = string.Empty;
        public string Password { get; set; } = string.Empty;

        public override string ToString()
        {
            return Name;
        }
    }
}
