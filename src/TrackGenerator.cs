/*
 * Keeps a pool with one instance per prefab and places two pieces, chosen at random, end to end
 * around the player. When the distance counter reaches one piece length, the oldest piece goes
 * back to storage. A random pooled piece is then placed one length past the newest. At least two
 * prefabs are needed, because two pieces are out after every step.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackGenerator : MonoBehaviour
{
    [SerializeField] private List<GameObject> myTracksPrefabs;
    [SerializeField] private Vector3 myTracksStoragePosition;

    private List<GameObject> myTracks;
    private List<GameObject> myUsedTracks;

    private Vector3 lastPos;
    [SerializeField] float m_prefabZ;

    // Start is called before the first frame update
    void Start()
    {
        myTracks = new List<GameObject>();
        myUsedTracks = new List<GameObject>();

        for (int i = 0; i < myTracksPrefabs.Count; ++i)
        {
            myTracks.Add(Instantiate(myTracksPrefabs[i], myTracksStoragePosition, Quaternion.identity));
        }
        GenerateStartObstacles();
    }

    // Update is called once per frame
    void Update()
    {
        CheckForNewTrack();
    }

    void GenerateStartObstacles()
    {
        int i = Random.Range(0, myTracks.Count);
        myTracks[i].transform.position = new Vector3(0.0f, 0.0f, PlayerMovement.Instance.PlayerPos().z - 1f); //addingit to track container
        myUsedTracks.Add(myTracks[i]);
        myTracks.RemoveAt(i);

        i = Random.Range(0, myTracks.Count);
        // With m_prefabZ 10 and the player at z 0, the two pieces sit at z -1 and 9.
        lastPos = new Vector3(0.0f, 0.0f, PlayerMovement.Instance.PlayerPos().z + m_prefabZ - 1f);
        myTracks[i].transform.position = lastPos;
        myUsedTracks.Add(myTracks[i]);
        myTracks.RemoveAt(i);
    }

    void CheckForNewTrack()
    {
        if (GameManager.Instance.Distance >= m_prefabZ)
        {
            GameManager.Instance.ResetDistance();
            lastPos = new Vector3(0.0f, 0.0f, lastPos.z + m_prefabZ);
            // The recycled piece joins the pool before the random pick, so it can be chosen again
            // right away.
            myUsedTracks[0].transform.position = myTracksStoragePosition;
            myTracks.Add(myUsedTracks[0]);
            myUsedTracks.RemoveAt(0);

            int i = Random.Range(0, myTracks.Count);
            myUsedTracks.Add(myTracks[i]);
            myTracks.RemoveAt(i);
            // Index 1 is the piece just appended; with pieces at -1 and 9 and a length of 10, it
            // lands at 19.
            myUsedTracks[1].transform.position = lastPos;
        }
    }

    public void Restart()
    {
        myUsedTracks[0].transform.position = myTracksStoragePosition;
        myUsedTracks[1].transform.position = myTracksStoragePosition;

        myTracks.Add(myUsedTracks[0]);
        myTracks.Add(myUsedTracks[1]);
        myUsedTracks.Clear();

        GenerateStartObstacles();
    }
}
