/*
 * Keeps networking running across scenes. Start opens the connection and marks the object to
 * survive scene loads, and Update pumps network input each frame. While the client start screen is
 * active, OnGUI lists the servers added through addServerToList, with a Connect button on each
 * row. startClient and startServer record the role before their scene is loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Immortal : MonoBehaviour {

  private static List<Tuple<string, int>> serverList = new List<Tuple<string, int>>();
  private static bool onClientStart = false;

	void Start () {
    NetworkManager.initConnection();

    DontDestroyOnLoad(this);
  }

  void Update () {
    NetworkManager.manageNetworkInputs();
  }

  private void OnGUI() {
    if (onClientStart) {
      for (int i=0; i < serverList.Count; ++i) {
        // Rows sit 50 pixels apart starting at y 200, so the third server is drawn at y 300.
        GUI.Label(new Rect(300, 200 + i * 50, 150, 25), serverList[i]._1);
        GUI.Label(new Rect(500, 200 + i * 50, 150, 25), string.Empty + serverList[i]._2);
        if (GUI.Button(new Rect(700, 200 + i * 50, 150, 25), "Connect")) {
          NetworkManager.connectToServer(serverList[i]._1, serverList[i]._2);
        }
      }
    }
  }

  public void startClient() {
    if (NetworkManager.isConnectedToMasterServer()) {
      SceneManager.LoadScene("ClientStart");
      NetworkManager.indicateIsServer(false);
      onClientStart = true;
    }
  }

  public static void addServerToList(string ip, int port) {
    serverList.Add(new Tuple<string, int>(ip, port));
  }

  public void startServer() {
    NetworkManager.indicateIsServer(true);

    startGame();
  }

  public static void startGame() {
    onClientStart = false;
    SceneManager.LoadScene("Game");
  }

}
