/*
 * Keeps a fixed-length chain of pipe segments that moves under the player. pipes[1] is the segment
 * being travelled and sits at the local origin, pipes[0] trails behind it, and the rest lie ahead.
 * Pipe numbers returned by CampaignData.GetPipes use prefab 0 and all others use prefab 1. After
 * Start, SetupFirstPipe runs once, then SetupNextPipe runs each time a pipe is finished.
 */
using System.Linq;
using UnityEngine;

public class PipeSystem : MonoBehaviour {

	public Pipe[] pipePrefab;

	public int pipeCount;

	private Pipe[] pipes;

	private int[] curvedPipes;

	private int pipeNumber;

	void Start(){
		pipeNumber = 0;
		pipes = new Pipe[pipeCount];
		curvedPipes = CampaignData.GetPipes();
		for (int i=0; i < pipes.Length; i++) {
			Pipe pipe;
			if(curvedPipes.Contains(pipeNumber)){
				pipe = pipes[i] = Instantiate<Pipe>(pipePrefab[0]);
			}
			else{
				pipe = pipes[i] = Instantiate<Pipe>(pipePrefab[1]);
			}
			pipe.transform.SetParent(transform, false);

			pipe.Generate(pipeNumber);
			if (i > 0) {
				pipe.AlignWith(pipes[i - 1]);
			}
			pipeNumber++;
		}
		AlignNextPipeWithOrigin();
	}

	public Pipe SetupFirstPipe () {
		transform.localPosition = new Vector3(0f, -pipes[1].CurveRadius);
		return pipes[1];
	}

	/// <summary>
	/// Example: [A,B,C,D] becomes [B,C,D,A], then C is moved to the origin, and A is cleared or
	/// replaced, regenerated with the next pipe number and attached after D.
	/// </summary>
	public Pipe SetupNextPipe () {
		ShiftPipes();
		AlignNextPipeWithOrigin();
		RespawnPipe(pipes[pipes.Length -1], pipeNumber);
		pipes[pipes.Length - 1].Generate(pipeNumber);
		pipes[pipes.Length - 1].AlignWith(pipes[pipes.Length - 2]);
		transform.localPosition = new Vector3(0f, -pipes[1].CurveRadius);
		pipeNumber++;
		return pipes[1];
	}

	private void RespawnPipe (Pipe pipe, int pipeNumber) {
		if(curvedPipes.Contains(pipeNumber)){
			if(pipe.pipeType == E_PipeType.Curved){
				DeletePipeContent(pipe);
			}
			else{
				Destroy(pipe.gameObject);
				pipes[pipes.Length - 1] = Instantiate<Pipe>(pipePrefab[0]);
				pipe.transform.SetParent(transform, false);
			}
		}
		else{			
			if(pipe.pipeType == E_PipeType.Curved){
				Destroy(pipe.gameObject);
				pipes[pipes.Length - 1] = Instantiate<Pipe>(pipePrefab[1]);
				pipe.transform.SetParent(transform, false);
			}
			else{
				DeletePipeContent(pipe);
			}
		}
	}

	private void DeletePipeContent(Pipe pipe){
		for(int i = 0; i < pipe.transform.childCount; i++){
			Destroy(pipe.transform.GetChild(i).gameObject);
		}
	}

	private void ShiftPipes () {
		Pipe firstPipe = pipes[0];
		for (int i = 1; i < pipes.Length; i++) {
			pipes[i - 1] = pipes[i];
		}
		pipes[pipes.Length - 1] = firstPipe;
	}

	private void AlignNextPipeWithOrigin () {
		Transform transformToAlign = pipes[1].transform;

		for (int i = 0; i < pipes.Length; i++) {
			if (i != 1) {
				// Parenting the other pipes to pipes[1] before resetting its pose moves the whole
				// chain with it and keeps their layout. The pipes are then put back under this
				// object, keeping their world pose.
				pipes[i].transform.SetParent(transformToAlign);
			}
		}

		transformToAlign.localPosition = Vector3.zero;
		transformToAlign.localRotation = Quaternion.identity;

		for (int i = 0; i < pipes.Length; i++) {
			if (i != 1) {
				pipes[i].transform.SetParent(transform);
			}
		}
	}
}
