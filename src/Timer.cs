using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{

    public Image RoundImage;
    public Sprite RedSprite;
    public int time = 60;

    public bool ChangeTime = true;


    public GameObject EndPanel;


    public  int count;

    float starttime;
    int timer;
    float timeLeftFraction;
    int game_timer;

    bool trigger = true;

    public AnimationCameraActivating Active;
    public GarbageCollection Garbage;

    public Transform Center;

    void Awake()
    {
        // Resets the time scale on load, so a level always starts running.
        Time.timeScale = 1;
    }
    // Use this for initialization
    void Start()
    {

        starttime = Time.time;


    }

    // Update is called once per frame
    void Update()
    {

        

        // count is whole seconds since Start. With time 60 and 45 s gone, game_timer is 15 and
        // timeLeftFraction is 0.25, which turns the ring red.
        count = (int)(Time.time - starttime);
        game_timer = time - count;
        timeLeftFraction = (float)game_timer / time;

        // The fill reaches 0 only while ChangeTime updates it. trigger makes the end sequence run
        // once.
        if (RoundImage.fillAmount == 0 && trigger)
        {
            Garbage.stopTruck = true;
            StopGame();

        }

        if (ChangeTime)
        {
            ChangeTimer();
        }

        

    }

    void StopGame()
    {

        Garbage.TransparentTrue(true);

        LeanTween.move(EndPanel, Center, 1f).setEase(LeanTweenType.easeOutBack);

        Active.AnimCameraActivateOnTimeEnd();
        trigger = false;


    }
    void ChangeTimer()
    {

        // The fill is last written at game_timer 0, so it stays at 0.
        if (game_timer >= 0)
            RoundImage.fillAmount = timeLeftFraction;

        if (timeLeftFraction <= 0.25f)
            RoundImage.overrideSprite = RedSprite;




    }
}
