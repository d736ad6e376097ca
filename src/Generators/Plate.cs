/*
 * Lays out a descending course of plates, trampolines, coins, springboards, boosts and side
 * decorations by moving a shared position cursor down in y and forward in z. Reset rewinds the row
 * counter and the cursor, and scatters nine rows of decorations at lower z than the start. Each
 * later Create adds one row, but only when the base State() check passes; the row's plate size,
 * group count and animation grow with the row index. Counters kept between calls space out
 * trampoline runs and drops, and a toggle places decorations on every other segment.
 */
using DG.Tweening;
using Melvero.Application.Entities;
using UnityEngine;

namespace Melvero.Application.Generators
{
    public class Plate : Components
    {
        /// <summary>
        /// Inspector-set tuning: plate dimensions and the ±x lane width come from settings.plate,
        /// decoration counts and spacing from settings.decoration.
        /// </summary>
        [Header("Component settings")]
        public Settings settings;

        /// <summary>
        /// Row counter, raised once per generated row. Row 1 is forced to one size-3 plate, rows 10
        /// and up draw the larger Math.Random(3, 4) size, and rows past 20 animate.
        /// </summary>
        protected int index;
        /// <summary>
        /// Cooldown between drops. After a drop it is set to 10, and the test in Create compares
        /// the value before decrementing, so the next 11 eligible rows cannot drop.
        /// </summary>
        protected int drop;
        /// <summary>
        /// Picks which of the four decoration prefabs the whole run uses. It is drawn once in Reset
        /// and reused by Create, so all side decorations match.
        /// </summary>
        protected int decorationsIndex;
        /// <summary>
        /// Countdown to the next trampoline run. It is decremented once per plate group while no
        /// run is pending, and starts a run when it goes below zero.
        /// </summary>
        protected int trampolinesCounter;
        /// <summary>
        /// Trampolines left in the current run. Every segment decrements it, so it sits at -1 or
        /// lower during plate rows. Only at -1 or less does the cursor advance by plate size and
        /// group spacing.
        /// </summary>
        protected int trampolinesCount;
        /// <summary>
        /// Flips after every plate segment, so side decorations are placed on every other segment.
        /// </summary>
        protected bool decorations;

        /// <summary>
        /// Rewinds the generator: clears the row counter and trampoline run, delays the first run
        /// by a fresh Math.Random(20, 60) countdown, puts the cursor at (0, -40, 10) and picks a
        /// decoration style. The drop cooldown and the decoration toggle keep their values.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            index = 0;
            trampolinesCount = 0;
            trampolinesCounter = Math.Random(20, 60);

            position.x = 0f;
            position.y = -40f;
            position.z = 10f;

            decorationsIndex = Math.Random(1, 4);

            // Prefills decorations for nine rows at z = 22 - 28 * i, with y fixed at -50. For
            // example i = 1 gives z = -6 and i = 9 gives -230, all below the starting cursor z of
            // 10.
            for (int i = 1; i < 10; i++)
            {
                // j = 0 fills the left side (negative x) and j = 1 the right side.
                for (int j = 0; j < 2; j++)
                {
                    for (int k = 0, decorationsCount = Math.Random(settings.decoration.minCount, settings.decoration.maxCount); k < decorationsCount; k++)
                    {
                        Node node = null;

                        switch (decorationsIndex)
                        {
                            case 1:
                                node = controller.elements.decoration1.Create();
                                break;
                            case 2:
                                node = controller.elements.decoration2.Create();
                                break;
                            case 3:
                                node = controller.elements.decoration3.Create();
                                break;
                            case 4:
                                node = controller.elements.decoration4.Create();
                                break;
                        }

                        // Distance from the centre grows by space2 per item. With space1 = 10 and
                        // space2 = 5, k = 0, 1, 2 give x = -10, -15, -20 on the left and the same
                        // positive values on the right.
                        node.SetPosition((settings.decoration.space1 + k * settings.decoration.space2) * ((j == 0) ? -1 : 1), -50, 22 - 28 * i);
                    }
                }
            }
        }
        /// <summary>
        /// Builds one row: raises index, picks segment size and group count, then places a
        /// trampoline or a plate with extras for each group and segment. The cursor moves after
        /// each one.
        /// </summary>
        public override void Create()
        {
            base.Create();

            // size is the number of consecutive segments per plate and count the number of plate
            // groups in the row; both default to 1.
            int size = 1;
            int count = 1;

            if (State() == true)
            {
                index++;

                if (index < 10)
                {
                    // Rows below 10: a size-1 row has one group, and a size-2 row draws
                    // Math.Random(1, 3) groups.
                    size = Math.Random(1, 2);

                    switch (size)
                    {
                        case 1:
                            count = 1;
                            break;
                        case 2:
                            count = Math.Random(1, 3);
                            break;
                    }
                }
                else
                {
                    size = Math.Random(3, 4);
                    count = 1;
                }
                // Row 1 is overridden to one size-3 plate. When plates are active this also
                // guarantees it a springboard at z 15.62 and a boost further down.
                if (index == 1)
                {
                    count = 1;
                    size = 3;
                }

                // Row-wide random choices shared by every group and segment: whether plates
                // oscillate (only past row 20), the direction, the leg duration and distance, and
                // margin. margin is the fraction of plate width the cursor shifts sideways for the
                // next row.
                bool animationPlates = index > 20;
                int direction = Math.Random(0, 1);
                float duration = Math.Random(1f, 2f);
                int space = Math.Random(5, 10);
                float margin = Math.Random(0.5f, 1f);

                // These locals shadow the fields of the same name, so the fields are reached
                // through this. Once set, they stay set for the rest of the row: coins on one
                // segment suppress springboards on every later segment.
                bool drop = false;
                bool coins = false;

                // 20% chance that size-4 plates in this row carry a line of coins.
                bool shine = Math.Probably(20);

                if (index > 10)
                {
                    // Post-decrement: the field keeps falling on each row past 10. Once the old
                    // value is below zero, every such row has a 10% chance to drop.
                    if (this.drop-- < 0)
                    {
                        if (Math.Probably(10))
                        {
                            drop = true;
                        }
                    }
                }

                // Rows during a trampoline run are single segments.
                if (this.trampolinesCount > 0)
                {
                    size = 1;
                }

                for (int j = 0; j < count; j++)
                {
                    // Animated plates are narrower, with width drawn by Math.Random(3, 5) instead
                    // of 6. The y and z extents, settings.plate.size times 10 and 12, are the
                    // cursor steps after each segment.
                    Vector3 plateSize = new Vector3(animationPlates ? Math.Random(3, 5) : 6, settings.plate.size.y * 10, settings.plate.size.z * 12);

                    for (int i = 0; i < size; i++)
                    {
                        if (settings.plate.active == true)
                        {
                            // Post-decrement again: a run of N trampolines uses one per segment,
                            // then the counter reaches -1 and plates resume.
                            if (this.trampolinesCount-- > 0)
                            {
                                // Each trampoline shifts the cursor sideways by up to 6 units, and
                                // the cursor keeps that drift for later rows. Math.Range is given
                                // -space.x and space.x as bounds.
                                position.x += Math.Random(-6f, 6f);
                                position.x = Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x);

                                Trampoline trampoline = (Trampoline)controller.elements.trampoline.Create(); 
                                
                                float scale = Math.Random(1f, 1.5f);
                                trampoline.SetPosition(position.x, position.y, position.z);
                                trampoline.SetScale(scale, 1f, scale);

                                // Direction 0 loops the trampoline toward x - space and back,
                                // direction 1 toward x + space and back. Each leg takes duration
                                // seconds with sine easing.
                                if (animationPlates == true)
                                {
                                    switch (direction)
                                    {
                                        case 0:
                                            trampoline.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
                                            trampoline.Sequence(
                                                trampoline.Move(duration, Math.Range(position.x - space, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine),
                                                trampoline.Move(duration, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), trampoline.Loops());
                                            break;
                                        case 1:
                                            trampoline.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
                                            trampoline.Sequence(
                                                trampoline.Move(duration, Math.Range(position.x + space, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine),
                                                trampoline.Move(duration, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), trampoline.Loops());
                                            break;
                                    }
                                }

                                // Steps down 20 and forward by 6 × scale between trampolines. This
                                // is skipped after the last one of the run, when the counter has
                                // reached 0.
                                if (this.trampolinesCount > 0)
                                {
                                    position.y -= 20;
                                    position.z += 6 * scale;
                                }
                            }
                            else
                            {
                                Melvero.Application.Entities.Plate plate = (Melvero.Application.Entities.Plate)controller.elements.plate.Create();
                                // The x scale is width / 6, so a fixed 6-wide plate has scale 1
                                // and an animated 3-wide one has 0.5.
                                plate.SetScale(plateSize.x * (1f / 6), settings.plate.size.y, settings.plate.size.z);
                                plate.SetPosition(position.x, position.y, position.z);
                                plate.SetSize(size);
                                plate.SetIndex(index);

                                if (animationPlates == true)
                                {
                                    switch (direction)
                                    {
                                        case 0:
                                            plate.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
                                            plate.Sequence(
                                                plate.Move(duration, Math.Range(position.x - space, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine),
                                                plate.Move(duration, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Loops());
                                            break;
                                        case 1:
                                            plate.SetPositionX(Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x));
                                            plate.Sequence(
                                                plate.Move(duration, Math.Range(position.x + space, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine),
                                                plate.Move(duration, Math.Range(position.x, -settings.plate.space.x, settings.plate.space.x), position.y, position.z).SetEase(Ease.InOutSine), plate.Loops());
                                            break;
                                    }
                                }

                                // Only the first segment of a plate gets colliders and a speed;
                                // later segments have their colliders disabled.
                                if (i == 0)
                                {
                                    plate.EnableColliders();

                                    // Speed rises with row index, capped at index 100. Size 1 at
                                    // index 50 gives 35 + 50 × 0.3 = 50; size 4 at index 100 or
                                    // more gives 60 + 100 × 0.2 = 80.
                                    switch (size)
                                    {
                                        case 1:
                                            plate.SetSpeed(35 + Math.Min(index, 100) * 0.3);
                                            break;
                                        case 2:
                                            plate.SetSpeed(45 + Math.Min(index, 100) * 0.3);
                                            break;
                                        case 3:
                                            plate.SetSpeed(55 + Math.Min(index, 100) * 0.2);
                                            break;
                                        case 4:
                                            plate.SetSpeed(60 + Math.Min(index, 100) * 0.2);
                                            break;
                                    }
                                }
                                else
                                {
                                    plate.DisableColliders();
                                }

                                plate.UpdateDecoration();

                                if (size == 4)
                                {
                                    if (shine == true)
                                    {
                                        coins = true;

                                        // Coins sit every 4 units of local z, at j2 + 2 ×
                                        // offsetStart. First segment: limit 16 - 4 = 12, so coins
                                        // at z 4, 8, 12. Middle segments: limit 16, so z 0, 4, 8,
                                        // 12. Last segment: limit 8, so z 0, 4.
                                        int offsetStart = (i == 0) ? 2 : 0;
                                        int offsetEnd = (i == size - 1) ? 8 : 0;

                                        float coinsPosition = Math.Random(-0.2f, 0.2f);

                                        for (int j2 = 0; j2 < 16 - offsetStart * 2 - offsetEnd; j2 += 4)
                                        {
                                            Node node = controller.elements.coin.Create();
                                            node.SetParent(plate, false);
                                            node.SetPosition(coinsPosition, 0.5f, j2 + offsetStart + offsetStart);
                                            // Each axis is 2 divided by the plate's matching
                                            // scale, so its product with the plate's scale is 2 on
                                            // every axis.
                                            node.SetScale(2 * (1f / (plateSize.x * (1f / 6))), 2 * (1f / settings.plate.size.y), 2 * (1f / settings.plate.size.z));
                                        }
                                    }
                                }

                                // Springboards, boosts and the sideways cursor shift happen only
                                // when the row has neither a drop nor coins.
                                if (drop == false && coins == false)
                                {
                                    // On the last segment a springboard is certain on row 1 and
                                    // has a 40% chance otherwise.
                                    if (i == size - 1)
                                    {
                                        if (index == 1 || Math.Probably(40))
                                        {
                                            plate.springboard.Create(true);
                                            // The springboard's x scale is 2 / width, for example
                                            // 1/3 on a 6-wide plate. Its element size is half the
                                            // plate width.
                                            plate.springboard.element.SetScaleX(1f / plateSize.x * 2);
                                            plate.springboard.element.SetSize(plateSize.x / 2, 1f);

                                            // On animated rows half the springboards sit at local
                                            // z 0 and the rest at 15.62. Only the latter can get a
                                            // boost, and only on plates of more than one segment:
                                            // always on row 1, otherwise 50%.
                                            if (animationPlates == true && Math.Probably(50))
                                            {
                                                plate.springboard.SetPosition(0f, 0f, 0f);
                                            }
                                            else
                                            {
                                                plate.springboard.SetPosition(0f, 0f, 15.62f);

                                                if (size > 1)
                                                {
                                                    if (index == 1 || Math.Probably(50))
                                                    {
                                                        plate.boost.Create(true);
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without a springboard the last segment still has a
                                            // 50% chance of a boost.
                                            if (Math.Probably(50))
                                            {
                                                plate.boost.Create(true);
                                            }
                                        }

                                        // Shifts the cursor by width × margin for the next row:
                                        // toward the centre when that close to either edge,
                                        // otherwise in a random direction. With space.x = 10,
                                        // width 6 and margin 0.5 the step is 3, so x = -8 (below
                                        // -7) becomes -5.
                                        int shift = Math.Probably(50) ? -1 : 1;

                                        if (position.x < -settings.plate.space.x + plateSize.x * margin)
                                        {
                                            position.x = position.x + plateSize.x * margin;
                                        }
                                        else
                                        {
                                            if (position.x > settings.plate.space.x - plateSize.x * margin)
                                            {
                                                position.x = position.x - plateSize.x * margin;
                                            }
                                            else
                                            {
                                                position.x = Math.Range(position.x + plateSize.x * margin * shift, -settings.plate.space.x, settings.plate.space.x);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // After row 1, non-last segments from the third onward (i
                                        // > 1) have a 50% chance of one coin at local z 6.
                                        if (index > 1)
                                        {
                                            if (i > 1)
                                            {
                                                if (Math.Probably(50))
                                                {
                                                    Node node = controller.elements.coin.Create();
                                                    node.SetParent(plate, false);
                                                    // Random x within the plate width less 1.5 per side,
                                                    // divided by size.x to give the plate's local units.
                                                    node.SetPosition(Math.Random(-settings.plate.size.x / 2 + 1.5f, settings.plate.size.x / 2 - 1.5f) / settings.plate.size.x, 0.5f, 6);
                                                    node.SetScale(2 * (1f / (plateSize.x * (1f / 6))), 2 * (1f / settings.plate.size.y), 2 * (1f / settings.plate.size.z));
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Decorations for both sides go at the cursor's current y and z, but only
                        // on every other segment, because this.decorations flips after each
                        // segment.
                        if (settings.decoration.active == true)
                        {
                            if (this.decorations == true)
                            {
                                for (int j1 = 0; j1 < 2; j1++)
                                {
                                    for (int k = 0, decorationsCount = Math.Random(settings.decoration.minCount, settings.decoration.maxCount); k < decorationsCount; k++)
                                    {
                                        Node node = null;

                                        switch (decorationsIndex)
                                        {
                                            case 1:
                                                node = controller.elements.decoration1.Create();
                                                break;
                                            case 2:
                                                node = controller.elements.decoration2.Create();
                                                break;
                                            case 3:
                                                node = controller.elements.decoration3.Create();
                                                break;
                                            case 4:
                                                node = controller.elements.decoration4.Create();
                                                break;
                                        }

                                        node.SetPosition((settings.decoration.space1 + k * settings.decoration.space2) * ((j1 == 0) ? -1 : 1), position.y, position.z);
                                    }
                                }
                            }

                            this.decorations = !this.decorations;
                        }

                        // Steps to the next segment by the plate's y and z extents, but only while
                        // no trampoline run is pending.
                        if (this.trampolinesCount <= -1)
                        {
                            position.y -= plateSize.y;
                            position.z += plateSize.z;
                        }
                    }

                    // After each group, adds the group spacing and counts down to the next run.
                    // When the old countdown is below zero, a run of Math.Random(10, 30)
                    // trampolines starts and the countdown restarts at Math.Random(30, 50).
                    if (this.trampolinesCount <= -1)
                    {
                        position.y -= settings.plate.space.y;
                        position.z += settings.plate.space.z;

                        if (trampolinesCounter-- < 0)
                        {
                            this.trampolinesCounter = Math.Random(30, 50);
                            this.trampolinesCount = Math.Random(10, 30);
                        }
                    }

                    // A drop lowers the cursor by Math.Random(100f, 300f), leaving a gap, and
                    // restarts the drop cooldown.
                    if (drop == true)
                    {
                        position.y -= Math.Random(100f, 300f);
                        this.drop = 10;
                    }
                }
            }
        }

        /// <summary>
        /// Decorations per side are drawn with Math.Random(minCount, maxCount). space1 is the first
        /// one's distance from x = 0 and space2 the gap between the later ones.
        /// </summary>
        [System.Serializable] public struct DecorationSettings
        {
            public bool active;
            public int minCount;
            public int maxCount;
            public int space1;
            public int space2;
        }

        /// <summary>
        /// size scales plate geometry: y × 10 and z × 12 are the cursor steps per segment. space.x
        /// bounds sideways moves, and space.y and space.z are the extra step after each group.
        /// </summary>
        [System.Serializable]
        public struct PlateSettings
        {
            public bool active;
            public int minSize;
            public int maxSize;
            public Vector3 size;
            public Vector3 space;
        }

        [System.Serializable]
        public struct Settings
        {
            public PlateSettings plate;
            public DecorationSettings decoration;
        }
    }
}
