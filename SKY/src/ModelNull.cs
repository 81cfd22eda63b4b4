/// <summary>
/// Overrides PlayPose to hand each pose to _PoseEvent with a fixed 0.5 fade, skipping a repeat of
/// the looping pose already playing.
/// </summary>
public class ModelNull : SKY.ModelBase
{
	public static ModelNull NULL = new ModelNull();
	public override void PlayPose(string poseName, bool isLoop, PoseKeyEvent eventType, float fadeLength = 0.2f)
	{
		if(_poseName == poseName && isLoop == true && _poseIsLoop == true) return;
		
		_PoseEvent(poseName, isLoop, eventType, 0.5f);
	}
}
