using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the tutorial hints. A hint is shown once: showTutor saves "tutor" + number = 1, which the
/// callers check before they call it again. Hints no line of the game shows stay empty.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public GameObject tutorialPanel;
    public Text tutorialText;
    public GameObject tutorialArrow;
    public string[] tutorialArray = new string[0];

    void Awake()
    {
        if (Application.systemLanguage.ToString().Equals("Russian"))
        {
            tutorialArray = hints(
                (1, "Открой двери, чтобы впустить пассажиров, и закрой их, чтобы отправиться."),
                (14, "Давление пара падает. Открой топку и подбрось угля."),
                (15, "Впереди станция. Приготовься тормозить."),
                (17, "Потяни рычаг тормоза, чтобы остановиться на станции."),
                (18, "Ты на станции. Открой двери, чтобы пассажиры вышли и заплатили за проезд."),
                (19, "Здесь видно, сколько миссий пройдено."),
                (21, "Здесь видно, где поезд на дороге."),
                (28, "Открой список миссий и выбери следующую."),
                (30, "Нажми на вагон, чтобы прицепить ещё один."),
                (33, "Когда закончишь строить, вернись к поезду."),
                (34, "Ты получил золото! Потрать его на дорогу и возвращайся к поезду."),
                (35, "У тебя хватает золота на новый вагон: больше вагонов — больше пассажиров."),
                (36, "Нажми на вагон, чтобы купить новый или улучшить этот."),
                (37, "Уголь кончился. Купи тендер в конструкторе."),
                (42, "Нажми на свободное место у дороги, чтобы поставить там куст или дерево."),
                (45, "Отлично! Возвращайся к поезду и прокатись по своей дороге."));
        }
        else
        {
            tutorialArray = hints(
                (1, "Open the doors to let the passengers in, then close them to set off."),
                (14, "The steam pressure is falling. Open the furnace and shovel in some coal."),
                (15, "A station is ahead. Get ready to brake."),
                (17, "Pull the brake lever to stop at the station."),
                (18, "You are at the station. Open the doors so the passengers get off and pay their fares."),
                (19, "This shows how many missions you have completed."),
                (21, "This shows where the train is on the road."),
                (28, "Open the mission list and pick the next mission."),
                (30, "Tap the carriage to add another one."),
                (33, "When you have finished building, go back to the train."),
                (34, "You got gold! Spend it on your road, then go back to the train."),
                (35, "You have enough gold for a new carriage: more carriages carry more passengers."),
                (36, "Tap the carriage to buy a new one or upgrade this one."),
                (37, "The coal has run out. Buy a coal tender in the constructor."),
                (42, "Tap a free place by the track to put a bush or a tree there."),
                (45, "Well done! Go back to the train and ride your road."));
        }
    }

    static string[] hints(params (int number, string text)[] texts)
    {
        string[] all = new string[45];
        for (int i = 0; i < all.Length; i++)
        {
            all[i] = string.Empty;
        }
        foreach (var hint in texts)
        {
            all[hint.number - 1] = hint.text;
        }
        return all;
    }

    /// <summary>
    /// Puts the panel, width pixels wide with the text inset by padding, last pixels above the
    /// target (parentName's descendant targetName inside screen) when arrow.y is positive, below it
    /// when negative, and on it when the arrow is hidden by a zero scale.
    /// </summary>
    public void showTutor(int number, string text, GameObject screen, string parentName, string targetName, int width, Vector2 padding, Vector3 arrow, float last)
    {
        GameObject target = screen.getChildGameObject(parentName).getChildGameObject(targetName);
        RectTransform panel = tutorialPanel.GetComponent<RectTransform>();
        panel.sizeDelta = new Vector2(width, panel.sizeDelta.y);
        tutorialText.GetComponent<RectTransform>().sizeDelta = new Vector2(width - 2 * padding.x, panel.sizeDelta.y - 2 * padding.y);
        tutorialText.text = text;
        tutorialArrow.transform.localScale = arrow;
        panel.position = new Vector3(target.transform.position.x, target.transform.position.y + Mathf.Sign(arrow.y) * last * Mathf.Abs(arrow.y), 0);
        tutorialPanel.SetActive(true);
        PlayerPrefs.SetInt("tutor" + number, 1);
    }

    /// <summary>
    /// The panel's button: hides the hint and lets the train go on.
    /// </summary>
    public void closeTutor()
    {
        tutorialPanel.SetActive(false);
        GetComponent<MainController>().startTrainMotion();
    }
}
