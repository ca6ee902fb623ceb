namespace MyScripts.GameDesign.Park
{
    /// <summary>
    /// Index into ParkManager's attraction costs; the ticket booth is the park's shop, the others are rides.
    /// </summary>
    public enum ParkAttractionId
    {
        TicketBooth,
        Carousel
    }
}
