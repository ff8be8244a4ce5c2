/*
 * Builds the car-select scene: four blank car boxes in a row under CarRow, a camera whose
 * moveCarSelectCam holds both that camera and the row's buyCarScript, and a canvas whose CarLeft
 * and CarRight buttons call the mover and whose Back button loads the Game scene.
 */
using UnityEngine;

/// <summary>CarSelect: a row of cars; CarLeft/CarRight ease the camera to them; Back.</summary>
public static class CarSelectScene
{
    public static void Build()
    {
        var row = B.Obj("CarRow");
        var cars = new GameObject[4];
        for (int i = 0; i < cars.Length; i++)
            cars[i] = B.Box("SelectCar" + (i + 1), new Vector3(i * 6, 0, 0), new Vector3(1.6f, 1.2f, 3.5f), row);
        var buy = row.AddComponent<buyCarScript>();
        buy.cars = cars;

        var camObj = B.Obj("CarSelectCam", null, new Vector3(0, 4, -10));
        camObj.transform.rotation = Quaternion.Euler(15, 0, 0);
        var cam = camObj.AddComponent<Camera>();
        cam.orthographicSize = 5;
        var mover = camObj.AddComponent<moveCarSelectCam>();
        mover.CarSelectCam = cam;
        mover.bCS = buy;

        var canvas = B.Canvas("CarSelectCanvas", true);
        B.Button("CarLeft", canvas, mover.toLeftCar);
        B.Button("CarRight", canvas, mover.toRightCar);
        var back = canvas.gameObject.AddComponent<GUILoadScene>();
        back.LevelToLoad = "Game";
        B.Button("Back", canvas, back.compute_levelload);
    }
}
