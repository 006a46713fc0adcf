namespace IxteVik.Event
{
}
