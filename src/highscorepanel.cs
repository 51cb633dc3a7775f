/*
 * Fills the high score share panel with one of five images and a score. With an endgamescripts
 * reference it reuses that screen's PHOTOID and the current run's score; without one it picks a
 * random image and shows the stored best score.
 */
using UnityEngine;

public class highscorepanel : MonoBehaviour {
    public Sprite sp1;
    public Sprite sp2;
    public Sprite sp3;
    public Sprite sp4;
    public Sprite sp5;

    public UnityEngine.UI.Image ShareImage;


    public UnityEngine.UI.Text Score;

    public endgamescripts es;

    public ShareButton sb;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        rundata();
    }

    void rundata()
    {
        // Range(1, 6) yields 1 to 5; if es has a PHOTOID of 0 because its background was not
        // picked yet, no case matches and the image is left unchanged.
        int r = es == null ? UnityEngine.Random.Range(1, 6) : es.PHOTOID;


        switch (r)
        {
            case 1:
                ShareImage.sprite = sp1;
                break;
            case 2:
                ShareImage.sprite = sp2;
                break;
            case 3:
                ShareImage.sprite = sp3;
                break;
            case 4:
                ShareImage.sprite = sp4;
                break;
            case 5:
                ShareImage.sprite = sp5;
                break;
        }

        Score.text = es == null ? RunHistory.Instance.HighScore.ToString("#,##0") : ActiveRunData.Instance.Score.ToString("#,##0");

        // The share button gets the same id, so it shares the image shown here.
        sb.photoid = r;
    }
}
