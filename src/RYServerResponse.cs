using Remy;

/// <summary>
/// What RYServerInterface hands to a request's completion handler: the reply status and its data.
/// </summary>
public class RYServerResponse
{
	public eResponseStatus m_status;
	public object m_data;

	public RYServerResponse(eResponseStatus inStatus, object inData)
	{
		m_status = inStatus;
		m_data = inData;
	}
}
