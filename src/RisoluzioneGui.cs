/*
 * Holds one shared set of rectangles for an alert dialog, built when the static field is first
 * initialized. Every size and offset is a fraction of screen height, so the layout scales with
 * height alone; only the window's left edge uses width, to center it. Because the values are
 * computed once, a later resolution change does not resize them.
 */
using UnityEngine;

public static class RisoluzioneGui {

	public static Alert alert = new Alert();

	public class Alert 
	{
	    public Rect finestra;
	    public Rect testoUnaRiga;
	    public Rect[] testoDueRighe;
	 	public Rect testoBlink;
	    public Rect testoIniziale;
	
	    public Rect pulsanteOk;
	    public Rect pulsanteMenuIniziale;
	    public Rect[] pulsantiCreaCombi;
	    public Rect[] pulsantiPosCarta;
	    public Alert()
	    {
	        float h = Screen.height;
	        float w = Screen.width;
	
	        // The window is h wide and 0.625h tall; on 1920x1080 it sits at x 420, y 202.5, size
	        // 1080 by 675.
	        finestra = new Rect(w / 2 - h / 2, h * 0.1875f, h, h * 0.625f);
	
	        testoUnaRiga = new Rect(h * 0.1875f, h * 0.1458f, h * 0.8125f, h * 0.4166f);
	        
	        testoBlink = new Rect(h * 0.275f, h * 0.330f, h * 0.8125f, h * 0.4166f);
	        testoIniziale = new Rect(h * 0.2f, h * 0.17f, h * 0.8125f, h * 0.4166f);
	
	        testoDueRighe = new Rect[2];
	        testoDueRighe[0] = new Rect(h * 0.1875f, h * 0.146f, h * 0.8125f, h * 0.146f);
	        testoDueRighe[1] = new Rect(h * 0.23f, h * 0.2395f, h * 0.8125f, h * 0.146f);
	
	        pulsanteOk = new Rect(h * 0.4166f, h * 0.375f, h * 0.3333f, h * 0.14583f);
	        pulsanteMenuIniziale = new Rect(h * 0.38f, h * 0.3958f, h * 0.4f, h * 0.14583f);
	        
	        pulsantiCreaCombi = new Rect[3];
	        pulsantiCreaCombi[0] = new Rect(h * 0.2f, h * 0.3958f, h * 0.25f, h * 0.1458f);
	        pulsantiCreaCombi[1] = new Rect(h * 0.4f, h * 0.3958f, h * 0.25f, h * 0.1458f);
	        pulsantiCreaCombi[2] = new Rect(h * 0.5f, h * 0.3958f, h * 0.4166f, h * 0.1458f);
	        
	        pulsantiPosCarta = new Rect[2];
	        pulsantiPosCarta[0] = new Rect(h * 0.2f, h * 0.395f, h * 0.33f, h * 0.1458f);
	        pulsantiPosCarta[1] = new Rect(h * 0.5f, h * 0.395f, h * 0.33f, h * 0.1458f);
	    }
	}
	
}
