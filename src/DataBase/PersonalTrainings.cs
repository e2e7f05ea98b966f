/*
 * Binds PersonalTrainingData to ManagerBase, passing "personal_training_id" to the base
 * constructor.
 */
namespace DataBase
{
	public class PersonalTrainings : ManagerBase<PersonalTrainings,PersonalTrainingData>
	{
		public PersonalTrainings() : base( "personal_trainings", 1, "personal_training_id" ) {}
	}
}
