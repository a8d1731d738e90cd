/*
 * Pushes a TileModel onto a grid sprite cell: which base sprite it shows, its tint, and its scale
 * animation. Most helpers return the cell so calls can be chained, or return null when the cell is
 * null. The colors come from TileModelExtension.Color, which returns the empty color for a null
 * model.
 */
using Gamelogic.Grids;
using UnityEngine;

public static class TileCellExtension
{
    /// <summary>
    /// A null model shrinks the cell to zero, then resets it to the empty color and full scale once
    /// the tween finishes. Otherwise the color is applied at once and the model plays its own
    /// animation.
    /// </summary>
    public static SpriteCell ApplyModelAnimated(this SpriteCell cell, TileModel model)
    {
        if (cell == null)
        {
            return null;
        }
        if (model == null)
        {
            TileModel.AnimateDown(cell.transform, () =>
            {
                cell.Color = TileModel.emptyColor;
                cell.transform.localScale = Vector3.one;
            });
            return cell;
        }
        cell.Color = model.Color();
        model.Animate(cell.transform);
        return cell;
    }

    /// <summary>
    /// Finishes any running tween of the model before redrawing, so the tween cannot overwrite the
    /// new look.
    /// </summary>
    public static TileCell ApplyClearModel(this TileCell cell, TileModel model)
    {
        model.Clear();
        return cell.ApplyModel(model);
    }

    /// <summary>
    /// Picks the sprite and tint. No model or no occupant gives the default base sprite tinted with
    /// the model color. An occupant gives that player's base sprite, tinted with the model color
    /// only when it is the default base; otherwise it is drawn in white, so the sprite keeps its
    /// own colors.
    /// </summary>
    public static SpriteCell ApplyModel(this SpriteCell cell, TileModel model)
    {
        if (cell == null)
        {
            return null;
        }
        if (model == null)
        {
            cell.GetSpriteRenderer().sprite = Singleton<SpriteManager>.Instance.GetBaseSprite(SpriteManager.DEFAULT_BASE_NAME);
            // Color() handles a null model and returns the empty color.
            cell.Color = model.Color();
        }
        else
        {
            PlayerController player = model.occupiedPlayer;
            if (player == null)
            {
                cell.GetSpriteRenderer().sprite = Singleton<SpriteManager>.Instance.GetBaseSprite(SpriteManager.DEFAULT_BASE_NAME);
                cell.Color = model.Color();
            }
            else
            {
                cell.GetSpriteRenderer().sprite = Singleton<SpriteManager>.Instance.GetBaseSprite(player.baseName);
                if (player.baseName == SpriteManager.DEFAULT_BASE_NAME)
                {
                    cell.Color = model.Color();
                }
                else
                {
                    cell.Color = Color.white;
                }
            }
        }
        return cell;
    }

    public static SpriteCell ApplyColor(this SpriteCell cell, Color color)
    {
        if (cell == null)
        {
            return null;
        }
        cell.Color = color;
        return cell;
    }

    public static TileCell ApplyModel(this TileCell cell, TileModel model)
    {
        if (cell == null)
        {
            return null;
        }
        // Uses the SpriteCell overload, then returns the cell as a TileCell for chaining.
        ApplyModel(cell as SpriteCell, model);
        return cell;
    }

    public static SpriteCell Animate(this SpriteCell cell, TileModel model)
    {
        // Unlike ApplyModel, a null model returns null here instead of the cell.
        if (cell == null || model == null)
        {
            return null;
        }
        model.Animate(cell.transform);
        return cell;
    }

    public static SpriteRenderer GetSpriteRenderer(this SpriteCell cell)
    {
        // GetComponentInChildren also checks the cell's own GameObject. When nothing is found, the
        // error is logged and null is returned.
        SpriteRenderer spriteRenderer = cell.gameObject.GetComponentInChildren<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            Debug.LogError("The cell needs a child with a SpriteRenderer component attached");
        }
        return spriteRenderer;
    }
}
