namespace Game.BusinessEntities
{
    /// <summary>
    /// Shared reply type for the Zalvidor login, relate, migrate and recover calls.
    /// </summary>
    public class BELZalladexResponse : Game.Api.Model.Response
    {
        public string location;
        public bool is_success;
        public string old_device_id;
    }
}
