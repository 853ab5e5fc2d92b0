using Remy;

/// <summary>
/// One local notification of the notifications config: its id, title and text keys, delay in minutes and, for journal ones, the task it reminds of.
/// </summary>
public class LocalNotificationDataGeneric
{
	public int m_notifId;
	public string m_title;
	public string m_desc;
	public float m_scheduleDelay;
	public JournalTaskType m_taskType;
}
