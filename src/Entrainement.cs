/// <summary>
/// Plain record of four integers: typePerso, tempsEntraintement, tempsEntraintementMax and
/// numeroPerso.
/// </summary>
public class Entrainement {
	public int typePerso;
	public int tempsEntraintement;
	public int tempsEntraintementMax;
	public int numeroPerso;
}
