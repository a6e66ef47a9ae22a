using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using YOLO;

/// <summary>
/// The panel that a right click on a musician opens: its nickname, its photo and the current rules for its
/// instrument. While it is shown the musicians are blocked; a left click closes it.
/// </summary>
public class MusicianInfo : MonoBehaviour
{
    [SerializeField]
    private Text nickname;

    [SerializeField]
    private Image photo;

    [SerializeField]
    private Text rules;

    public void Show(Musician musician)
    {
        gameObject.SetActive(true);
        nickname.text = musician.Data.nickname;
        photo.sprite = musician.Data.photo;

        var lines = new List<string>();
        foreach (var rule in musician.Manager.GetRules(musician))
        {
            lines.AddRange(rule.text);
        }
        rules.text = string.Join("\n", lines);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            ServiceLocator.Instance.Get<MusicianManager>().HideInfo();
        }
    }
}
