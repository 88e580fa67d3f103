// in order: Species.AdvanceEra steps through them
public enum Era
{
    Stone,
    Bronze,
    Iron,
    Medieval,
    Industrial,
    Modern,
    Digital
}
