namespace RensaVo
{
    public enum eSTEResponseStatus
    {
        /// <summary>
        /// Success is 0, so an unset status reads as Success.
        /// </summary>
        Success = 0,
        Failure,
        FailedToConnect
    }
}
