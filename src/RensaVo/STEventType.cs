namespace RensaVo
{
    public enum STEventType
    {
        /// <summary>
        /// eText takes 1 implicitly; a member inserted above it would renumber it.
        /// </summary>
        eNumeric = 0,
        eText
    }
}
