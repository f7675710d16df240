/// <summary>
/// Callback signature that receives a single NDataPack and returns nothing.
/// </summary>
public delegate void DataReceiver(NDataPack data);
