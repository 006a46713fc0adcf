// Stand-in for the AppMetrica SDK's config type, named by the ConfigUpdateHandler delegate in src/Purchaser_.cs.
public class YandexAppMetricaConfig
{
}
