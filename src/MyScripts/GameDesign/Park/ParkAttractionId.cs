namespace MyScripts.GameDesign.Park
{
    public class ParkAttractionId { }
}
