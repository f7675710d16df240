/// <summary>
/// Defines consecutive integer command IDs, 1000 through 1008, for login, payment, product and
/// share messages.
/// </summary>
public class Constants{

	/// <summary>
	/// Each ID is this base plus an offset, so changing it shifts all nine values together.
	/// </summary>
	private  const int CMDID_BASE = 1000;
	public const int CMDID_UCA_LOGIN = CMDID_BASE + 0;
	public const int CMDID_UCA_PAY = CMDID_BASE + 1;
	public const int CMDID_UCA_HTTP_LOGIN_FINISHED = CMDID_BASE + 2;

	public const int CMDID_ACU_SDK_LOGIN_FINISH = CMDID_BASE + 3;
	public const int CMDID_ACU_SDK_PAY_FINISH = CMDID_BASE + 4;
	public const int CMDID_ACU_NOTIFY_PAY_CHECKED_OVER = CMDID_BASE + 5;
	
	public const int CMDID_UCA_GET_PRODUCT = CMDID_BASE + 6;
	public const int CMDID_ACU_GET_PRODUCTS_FINISH = CMDID_BASE + 7;
	
	public const int CMDID_UCT_SHARE_APPLICATION = CMDID_BASE + 8;//分享应用

}
