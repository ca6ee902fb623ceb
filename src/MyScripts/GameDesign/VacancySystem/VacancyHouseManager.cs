namespace MyScripts.GameDesign.VacancySystem
{
    public class VacancyHouseManager { }
}
