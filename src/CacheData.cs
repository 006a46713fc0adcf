namespace CacheData
{
}
