/*
 * Shows bastRoomPanel or NormRoompanel to match BJGameSceneManager.intance.is_EnterBastRoom,
 * leaving both unchanged when there is no scene manager. On a box button click it slides itself up
 * to y 600 in 0.3 s and then destroys itself.
 */
using UnityEngine;
using DG.Tweening;

using Cyrador.Game;

public class BJGameMenuContral : MonoBehaviour {
    public GameObject bastRoomPanel;//场豪
    public GameObject NormRoompanel;//普通
    public UUIEventListener boxButt;

    public static BJGameMenuContral intance = null;

	void Start () {
        boxButt.onClick += MovePanel;
        if (BJGameSceneManager.intance)
        {
            bastRoomPanel.SetActive(BJGameSceneManager.intance.is_EnterBastRoom);
            NormRoompanel.SetActive(!BJGameSceneManager.intance.is_EnterBastRoom);
        }
	}


    void Awake()
    {
        intance = this;
    }


    public void MovePanel(GameObject obj)
    {
        this.transform.DOLocalMoveY(600, 0.3f).OnComplete(() => 
        {
            Destroy(this.gameObject);
        });

    }

    


}
