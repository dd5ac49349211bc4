// The start's Drawing scene, a test scene nothing in the game loads (GAME_SCENE=Drawing starts the
// host in it): a finger drawn on the screen (DrawingController) is recognized as a square, a
// triangle, a horizontal or a vertical line (RecognizeFormController), which opens or closes a
// chest; the frame-time overlay (FPSDisplay) shows in its corner.
using UnityEngine;
using static Build;

static class DrawingScene
{
    public static void Build()
    {
        GameObject cam = MainCamera(new Vector3(0, 0, -10));
        cam.AddComponent<FPSDisplay>();

        GameObject board = Obj("Board");
        var recognizer = board.AddComponent<RecognizeFormController>();
        Obj("Text", board).AddComponent<TextMesh>();
        recognizer.spriteTest = Obj("LineStart", board);
        recognizer.chest = Obj("Chest", board);
        Animation chest = recognizer.chest.AddComponent<Animation>();
        chest.clip = chest.GetClip("idle");
        var drawing = board.AddComponent<DrawingController>();
        drawing.recognizeFormController = recognizer;
        drawing.drawingTrail = Obj("Trail", board);
        drawing.drawingTrail.AddComponent<TrailRenderer>();
    }
}
