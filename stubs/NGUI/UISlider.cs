// Stand-in for NGUI's UISlider (outside code, not available here).
public class UISlider : UIProgressBar
{
}
