/*
 * Chooses what each new pipe carries and passes the work to the matching generator in its arrays.
 * A single instance is reached through im. remainingDistance is shared with RandomObstacle across
 * consecutive pipes, finishLine is filled by the finish generator, and switches flip the global
 * game mode that later obstacle choices read.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later ItemManager destroys its own GameObject.
    /// </summary>
    public static ItemManager im;

    public PipeItemGenerator[] obstacleGenerators;
	public PipeItemGenerator[] obstacleGeneratorsC;
	public PipeItemGenerator[] collectiblesGenerators;
    public PipeItemGenerator[] finishGenerators;
    public PipeItemGenerator[] switchGenerators;

    /// <summary>
    /// Distance before the first obstacle on the next pipe. RandomObstacle reads it and writes back
    /// its overshoot, so spacing carries over pipe joins.
    /// </summary>
    public float remainingDistance = 20f;
    /// <summary>
    /// Spacing between consecutive obstacles within one pipe.
    /// </summary>
    public float obstacleDistance = 8f;

    public PipeItem finishLine;

    /// <summary>
    /// Pipes with id up to this value get no content.
    /// </summary>
    int numOfFreePipes = 1;
    /// <summary>
    /// Campaign pipe ids that get a switch instead of obstacles.
    /// </summary>
    int firstSwitch = 5;
    int secondSwitch = 12;

    private void Awake()
    {
        if (im == null)
            im = this;
        else if (im != this)
            Destroy(gameObject);
        // Awake overrides the field initializer, so the starting gap is 10 regardless of the
        // declared 20.
        remainingDistance = 10f;
    }

    /// <summary>
    /// Returns an index into obstacleGenerators. In endless mode the tier rises every 40 pipes: id
    /// 95 gives 3, and ids from 200 up give 6. Otherwise tutorial gives 0, each mission type maps
    /// to 1 to 6, and HVT grows with successfulTotal[6] up to 6. The array therefore needs at least
    /// seven entries.
    /// </summary>
    int GetObstacleIndex(int pipeID)
    {
      


        if (PlayerPreferences.pp.endlessMode == true)
        {
            if (pipeID < 40)
            {
                return 1;
            }
            else if (pipeID < 80)
            {
                return 2;
            }
            else if (pipeID < 120)
            {
                return 3;
            }
            else if (pipeID < 160)
            {
                return 4;
            }
            else if (pipeID < 200)
            {
                return 5;
            }
            else
            {
                return 6;
            }
        }

        if (PlayerPreferences.pp.lastMissionDifficulty == E_MissionDifficulty.Tutorial)
        {
            return 0;
        }


        switch(PlayerPreferences.pp.lastMissionType)
        {
            case E_MissionType.SMS:
                return 1;

            case E_MissionType.Email:
                return 2;

            case E_MissionType.Profile:
                return 3;

            case E_MissionType.Social:
                return 4;

            case E_MissionType.Network:
                return 5;

            case E_MissionType.PC:
                return 6;
            case E_MissionType.HVT:
                return Mathf.Min(1 + PlayerPreferences.pp.successfulTotal[6], 6);//increase on its own

            default:
                return 0;

        }

    }

	/// <summary>
	/// Same mapping as GetObstacleIndex, used to index obstacleGeneratorsC instead.
	/// </summary>
	int GetObstacleCIndex(int pipeID)
	{



        if (PlayerPreferences.pp.endlessMode == true)
        {
            if (pipeID < 40)
            {
                return 1;
            }
            else if (pipeID < 80)
            {
                return 2;
            }
            else if (pipeID < 120)
            {
                return 3;
            }
            else if (pipeID < 160)
            {
                return 4;
            }
            else if (pipeID < 200)
            {
                return 5;
            }
            else
            {
                return 6;
            }
        }

		if (PlayerPreferences.pp.lastMissionDifficulty == E_MissionDifficulty.Tutorial)
		{
			return 0;
		}

 
        switch (PlayerPreferences.pp.lastMissionType)
        {
            case E_MissionType.SMS:
                return 1;

            case E_MissionType.Email:
                return 2;

            case E_MissionType.Profile:
                return 3;

            case E_MissionType.Social:
                return 4;

            case E_MissionType.Network:
                return 5;

            case E_MissionType.PC:
                return 6;
            case E_MissionType.HVT:
                return Mathf.Min(1 + PlayerPreferences.pp.successfulTotal[6], 6);//increase on its own

            default:
                return 0;

        }
     }

    private void GenerateObstacle(Pipe curPipe)
    {


        // The current game mode decides which generator set supplies obstacles.
        if (PlayerPreferences.pp.gameMode == E_GameMode.Area)
        {

            obstacleGenerators[GetObstacleIndex(curPipe.id)].GenerateItems(curPipe);
        }
        else
        {
            obstacleGeneratorsC[GetObstacleCIndex(curPipe.id)].GenerateItems(curPipe);
        }
    }

    private void GenerateFinishLine(Pipe curPipe)
    {
        finishGenerators[0].GenerateItems(curPipe);
    }


    private void GenerateCollectible(Pipe curPipe)
    {
 
    }

    /// <summary>
    /// Flips the global game mode before placing the switch, so obstacles on following pipes come
    /// from the other generator array.
    /// </summary>
    private void GenerateSwitch(Pipe curPipe)
    {
        if (PlayerPreferences.pp.gameMode == E_GameMode.Area)
        {
            PlayerPreferences.pp.gameMode = E_GameMode.Circumference;
        }
        else
        {
            PlayerPreferences.pp.gameMode = E_GameMode.Area;
        }

        switchGenerators[0].GenerateItems(curPipe);

    }


    public void GenerateContent(Pipe curPipe)
    {
		int ID = curPipe.id;


        // In endless mode, every pipe past the free ones gets content: ids 19, 39, 59 and so on
        // (id % 20 == 19) get a switch, all others obstacles.
        if (PlayerPreferences.pp.endlessMode
            && ID > numOfFreePipes)
        {


            if (ID % 20 == 19)
            {
                GenerateSwitch(curPipe);
            } else
            {
                GenerateObstacle(curPipe);
            }

        }

        // In campaign mode only pipes up to the mission's pipe count get content. Switch ids are
        // checked before the final pipe, which gets the finish line.
        if ((!PlayerPreferences.pp.endlessMode)
            && ID > numOfFreePipes
            && ID <= CampaignData.GetMissionPipeCount())
		{

            if (ID == firstSwitch || ID == secondSwitch)
            {
                GenerateSwitch(curPipe);

            }
            else if (ID == CampaignData.GetMissionPipeCount())
            {
                GenerateFinishLine(curPipe);
            } 
            else 
            {
                GenerateObstacle(curPipe);
            }
		}
    }

    public void AnimateFinishLine()
    {
        // Works only after a finish line has been generated, and its prefab must carry
        // FinishLineAnim.
        finishLine.GetComponent<FinishLineAnim>().AnimateFinishLine();
    }



}
