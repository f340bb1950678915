/*
 * Supplies the mission menu's texts as lists, choosing Russian or English by checking the device's
 * system language on every call. Mission names and mission descriptions are two parallel lists of
 * 24 entries each, indexed by the same mission position, so the n-th name belongs with the n-th
 * description. A third list holds the word placed before mission numbers. Each call builds fresh
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The mission menu's texts, in Russian when the device is set to Russian and in English otherwise.
/// </summary>
public class LanguageController : MonoBehaviour
{
    /// <summary>
    /// Compares the enum value's name as text, so only the exact "Russian" setting selects Russian;
    /// every other language falls to English.
    /// </summary>
    bool russian
    {
        get { return Application.systemLanguage.ToString().Equals("Russian"); }
    }

    /// <summary>
    /// The names are in mission order, index 0 being the first mission. Each language has 24
    /// entries, one for each mission icon, so an entry added or removed here must be matched in
    /// createMissions and in both languages.
    /// </summary>
    public List<string> createMissionName()
    {
        if (russian)
        {
            return new List<string> {
                "Первые пассажиры", "Доход", "Большой доход", "Станция", "Вокзал", "Кусты",
                "Сад", "Пастбище", "Кустарник", "Скорость", "Вагон", "Длинный состав",
                "Капитал", "Богатство", "Миллионер", "Строитель", "Гудок", "Новый паровоз",
                "Запас угля", "Остановки", "Сеть станций", "Разворот", "Экспресс", "Кочегар" };
        }
        // English is the fallback for every system language other than Russian.
        return new List<string> {
            "First passengers", "Income", "Big income", "Station", "Terminal", "Bushes",
            "Garden", "Pasture", "Shrubbery", "Speed", "Carriage", "Long train",
            "Capital", "Wealth", "Millionaire", "Builder", "Horn", "New locomotive",
            "Coal supply", "Stops", "Station network", "Turn around", "Express", "Stoker" };
    }

    /// <summary>
    /// One description a mission, in mission order: the goal each one's counter and target count.
    /// </summary>
    public List<string> createMissions()
    {
        // Entry n describes the mission whose name is entry n of createMissionName; for example,
        // index 9 pairs "Speed" with going faster than 100 km/h.
        if (russian)
        {
            return new List<string> {
                "Заработай 200$ на проезде пассажиров.",
                "Заработай 2000$ на проезде пассажиров.",
                "Заработай 10000$ на проезде пассажиров.",
                "Построй маленькую станцию.",
                "Построй среднюю станцию.",
                "Посади куст.",
                "Посади 10 кустов или кактусов.",
                "Устрой пастбище.",
                "Посади 10 маленьких кустов.",
                "Разгони поезд быстрее 100 км/ч.",
                "Прицепи к поезду вагон.",
                "Собери поезд из 6 вагонов.",
                "Накопи 10000$.",
                "Накопи 50000$.",
                "Накопи 1000000$.",
                "Проложи 100 км путей.",
                "Подай гудок 20 раз.",
                "Купи новый паровоз.",
                "Купи 30 тендеров с углем.",
                "Сделай 20 остановок на станциях.",
                "Построй 10 станций.",
                "Разверни поезд 50 раз.",
                "Проедь 5 станций без остановки.",
                "Забрось в топку 500 лопат угля." };
        }
        return new List<string> {
            "Earn $200 from passenger fares.",
            "Earn $2000 from passenger fares.",
            "Earn $10000 from passenger fares.",
            "Build a small station.",
            "Build a medium station.",
            "Plant a bush.",
            "Plant 10 bushes or cacti.",
            "Set up a pasture.",
            "Plant 10 small bushes.",
            "Drive the train faster than 100 km/h.",
            "Add a carriage to the train.",
            "Make up a train of 6 carriages.",
            "Save up $10000.",
            "Save up $50000.",
            "Save up $1000000.",
            "Lay 100 km of track.",
            "Sound the horn 20 times.",
            "Buy a new locomotive.",
            "Buy 30 coal tenders.",
            "Make 20 stops at stations.",
            "Build 10 stations.",
            "Turn the train around 50 times.",
            "Pass 5 stations without stopping.",
            "Shovel 500 loads of coal into the furnace." };
    }

    /// <summary>
    /// The last item is the word put before mission numbers; keep it last.
    /// </summary>
    public List<string> createMissionNum()
    {
        // The list has one element, so that element is also its last.
        return new List<string> { russian ? "Миссия" : "Mission" };
    }
}
