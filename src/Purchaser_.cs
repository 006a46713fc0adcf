/// <summary>
/// Callback taking an updated metrics config; PurchaseCallBack takes no arguments.
/// </summary>
public delegate void ConfigUpdateHandler(YandexAppMetricaConfig config);

public delegate void PurchaseCallBack();
