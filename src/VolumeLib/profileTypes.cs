namespace VolumeLib
{
    // One enum for the catalogue shapes (upper case; SuppliesDatabase.Entity.type holds their value)
    // and the cross sections that DrawIF3D extrudes (lower case).
    public enum profileTypes
    {
        T = 0,
        L60NEG = 1,
        LP_IPE = 2,
        LP_IPB = 3,
        LL_IPE = 4,
        LL_IPB = 5,
        LL_UPN = 6,
        C = 7,
        C50R = 8,
        C100U180 = 9,
        FLAT = 10,
        BOX = 11,
        CIRCLE = 12,
        GIROSTUD = 13,
        GIROSTUD_VOID = 14,
        STUD_VOID = 15,
        polyline = 20,
        rect,
        rectMake_short,
        rectMake_long,
        rhsMake_short,
        rhs,
        rect_double,
        rect_double_cut,
        rect_double_cut_reverse,
        rect_one_cut_big,
        ThickStepFront,
        ThickStepBack,
        ThickStepSide,
        ThickStepBackLarge,
        circle,
        circle2,
        pltSheet,
        step_aux,
        step_auxPlate,
        beam_connection
    }
}
