/*
 * Resolves a player part hitting a wall piece. With lives left, the piece breaks through and the
 * camera shakes, and the first hit on an unbroken section marks it broken and costs one life. With
 * no lives left, an unbroken section ends the game with the MobilePackage callback, while an
 * already broken section is still broken through.
 */
using UnityEngine;

public class PlayerPart : MonoBehaviour
{
    [SerializeField] private Game Game;
    [SerializeField] private GameCamera GameCamera;
    [SerializeField] private Rect CollisionRect;

    #region Getters
    public Rect GetCollisionRect()
    {
        return CollisionRect;
    }
    #endregion

    public void Collision(WallPieceGraphic wallPieceGraphic)
    {
        WallSection wallSection = wallPieceGraphic.GetComponentInParent<WallSection>();
        TapAndDodge tapAndDodge = Game.GetComponent<TapAndDodge>();

        if (tapAndDodge.GetLives() == 0)
        {
            if (!wallSection.IsBroken())
            {
                this.Game.SetIsGameOver(true, true);
            }
            else
            {
                wallPieceGraphic.BreakThrough();
                this.GameCamera.Shake();
            }
        }
        else
        {
            wallPieceGraphic.BreakThrough();
            this.GameCamera.Shake();
            // Marking the section broken means further pieces of it break without costing lives;
            // with 2 lives, hitting three pieces of one section leaves 1.
            if (!wallSection.IsBroken())
            {
                wallSection.SetIsBroken(true);
                tapAndDodge.SetLives(tapAndDodge.GetLives() - 1);
            }
        }        
    }
}
