    /// <summary>
    /// Lists the invite channels, SMS or mail, and the invite message content sets.
    /// </summary>
    public enum InviteTypeEnum
    {
        SMS_INVITE,
        MAIL_INVITE
    }

	public enum InviteMessageContentSetEnum
	{
		MSG01
	}
