/// <summary>
/// Key strings for a product list: request and callback URLs, an items collection, and per-item
/// fields. Item keys are short (payid, icon, paycode, name, description, extra), unlike
/// PayDataKey's product_ prefixed names.
/// </summary>
public struct ProListDataKey
{
    // request_url
    public  const string REQUEST_URL = "request_url";

    // callback_url
    public const string CALLBACK_URL = "callback_url";

    // items
    public const string ITEMS = "items";

    // item 字段(产品)
    public const string ITEM_PAYID = "payid";         // payId   
    public const string ITEM_PRICE = "price";         // price
    public const string ITEM_ICON = "icon";           // icon
    public const string ITEM_PAYCODE = "paycode";     // paycode
    public const string ITEM_NAME = "name";           // name
    public const string ITEM_DESC = "description";    // description

    public const string ITEM_EXTRA = "extra";         // 额外字段
}
