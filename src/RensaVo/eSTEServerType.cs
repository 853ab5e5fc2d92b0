namespace RensaVo
{
    public enum eSTEServerType
    {
        /// <summary>
        /// live_server is 0, so an unset value selects the live server.
        /// </summary>
        live_server = 0,
        stage_server,
        development_server
    }
}
