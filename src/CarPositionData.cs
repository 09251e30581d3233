/// <summary>
/// Holds one timed sample of a car's position, rotation and score; Clone copies every field into a
/// new, separate instance.
/// </summary>
public class CarPositionData {
	public float Time;
	public float PosX;
	public float PosZ;
	public float RotationX;
	public float Score;

	public CarPositionData(){
	}
	public CarPositionData Clone(){
		CarPositionData destination = new CarPositionData ();
		destination.Time = this.Time;
		destination.PosX = this.PosX;
		destination.PosZ = this.PosZ;
		destination.RotationX = this.RotationX;
		destination.Score = this.Score;
		return destination;
	}
}
