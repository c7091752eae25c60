// Stands in for NGUI's UITexture: its texture and material are the ones UIWidget keeps.
public class UITexture : UIBasicSprite { }
